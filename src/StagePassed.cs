using UnityEngine;

// marks the trigger at a stage's end: the player passing it counts the stage
public class StagePassed : MonoBehaviour
{
}
