/*
 * Holds an inspector reference to a game body object, and its Start does nothing.
 */
using UnityEngine;

public class ResolutionController : MonoBehaviour
{
    public GameObject gameBody;

    private void Start()
    {
    }
}
