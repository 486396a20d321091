/*
 * Keeps stage values in static fields shared by all StageData instances.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class StageData : MonoBehaviour
{
	public static int worldNumber;

	/// <summary>
	/// Readonly fixes only the array reference; its cells stay writable.
	/// </summary>
	public static readonly string[,] line;
}
