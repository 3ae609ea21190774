/*
 * Builds a level record from a ball color id, a wall type and an optional int array.
 */
using UnityEngine;

public partial class LevelHistory {

	public LevelHistory(string s_type_color_ball, int i_type_wall, int[] ar_type_color = null) {
		idColorBall = s_type_color_ball;
		idNorvoraObjectBlock = i_type_wall;
		// Copies the array so later caller changes don't reach this record; null or empty input
		// gives an empty array, never null.
		if(ar_type_color != null && ar_type_color.Length > 0) {
			type_wall = new int[ar_type_color.Length];
			ar_type_color.CopyTo(type_wall, 0);
		}
		else {
			type_wall = new int[0];
		}
	}

}
