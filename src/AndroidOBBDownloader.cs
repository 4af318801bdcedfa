/*
 * A Unity component whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class AndroidOBBDownloader : MonoBehaviour
{
	private void Start() {
	}
	
	private void Update() {
	}
}
