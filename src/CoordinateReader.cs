/*
 * Moves its object one point a frame along a path that Start reads from a text asset, and begins
 * again after the last point. Its public methods pause, resume or restart it, and Awake sets a
 * static instance that other scripts use to reach it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class CoordinateReader : MonoBehaviour
{
	public static CoordinateReader instance;
	public bool isPlaying = true;
	// One "x,y,z" point a line, in scene units.
	[SerializeField]
	private TextAsset finalPathFile;
	private List<Vector3> finalPath = new List<Vector3>();
	private int nextPoint;

	void Awake()
	{
		instance = this;
	}

	private static float parse(string number) => float.Parse(number, CultureInfo.InvariantCulture);

	private void Start() {
		// Blank lines are skipped, and a '\r' left at the end of z is accepted by float.Parse as
		// trailing white space.
		foreach (string line in finalPathFile.text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)) {
			string[] xyz = line.Split(',');
			finalPath.Add(new Vector3(parse(xyz[0]), parse(xyz[1]), parse(xyz[2])));
		}
		restartFinalPath();
	}

	void Update()
	{
		// After the last point the path begins again, so it plays until paused.
		if (isPlaying) {
			transform.localPosition = finalPath[nextPoint];
			nextPoint = (nextPoint + 1) % finalPath.Count;
		}
	}

	public void pauseFinalPath() {
		isPlaying = false;
	}

	public void resumeFinalPath() {
		isPlaying = true;
	}

	public void restartFinalPath() {
		nextPoint = 0;
		transform.localPosition = finalPath[0];
		isPlaying = true;
	}
}
