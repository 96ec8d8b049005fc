/*
 * MonoBehaviour with empty Start and Update, so it adds no behavior.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
