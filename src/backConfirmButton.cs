/*
 * An empty MonoBehaviour that has no fields or methods of its own.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class backConfirmButton : MonoBehaviour {
}
