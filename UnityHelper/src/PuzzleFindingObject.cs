/*
 * Holds instruction, warning, success and button texts as plain auto-properties with no behaviour.
 */
using UnityEngine;


public class PuzzleFindingObject : MonoBehaviour
{
    public string m_instructionMessage { get; set; }
    public string m_warningMessage { get; set; }
    public string m_successMessage { get; set; }
    public string m_successButtonText { get; set; }
}
