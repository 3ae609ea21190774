using UnityEngine;

public class LevelHistory {

	public string type_color_ball;
	public int type_wall;
	public int[] types_color;

	/// <summary>
	/// Stores its own copy of the colours, so later edits to the caller's array do not change the
	/// record.
	/// </summary>
	public LevelHistory(string s_type_color_ball, int i_type_wall, int[] ar_type_color = null) {
		type_color_ball = s_type_color_ball;
		type_wall = i_type_wall;
		if(ar_type_color != null && ar_type_color.Length > 0) {
			types_color = new int[ar_type_color.Length];
			ar_type_color.CopyTo(types_color, 0);
		}
		else {
			// Null or empty input gives an empty array, so Length is safe right after
			// construction.
			types_color = new int[0];
		}
	}

	/// <summary>
	/// After Clear, types_color is null, so readers must check it before using Length.
	/// </summary>
	public void Clear() {
		types_color = null;
	}

}
