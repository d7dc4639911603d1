/*
 * Only holds an array of shaders set in the inspector and has no behaviour.
 */
using UnityEngine;

public class ShadersList : MonoBehaviour
{
	public Shader[] list;
}
