using UnityEngine;

/// <summary>
/// The arrow that points the way. CheckpointsCounter hands it the checkpoint in Start, and every frame
/// it turns to face it, so it follows the checkpoint as it moves.
/// </summary>
public class LookAtCheckPoint : MonoBehaviour
{
    GameObject CheckPoint;

    public void SetCheckPoint(GameObject checkPoint)
    {
        CheckPoint = checkPoint;
    }

    void Update()
    {
        transform.LookAt(CheckPoint.transform);
    }
}
