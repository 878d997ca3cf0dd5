/// <summary>
/// Mirrors board ids (9 columns by 5 rows) into a new array. A portal id (100 or more) flips its
/// spot and keeps the 100.
/// </summary>
public static class PuzzleFlipper {
	
	public static short[] FlipVertical (short[] ids) {
		return Flip(ids, true, false);
	}
	
	public static short[] FlipHorizontal (short[] ids) {
		return Flip(ids, false, true);
	}
	
	public static short[] FlipBothSides (short[] ids) {
		return Flip(ids, true, true);
	}
	
	private static short[] Flip (short[] ids, bool flipRows, bool flipColumns) {
		short[] flipped = new short[ids.Length];
		for (int i = 0; i < ids.Length; i++) {
			int portal = ids[i] >= 100 ? 100 : 0;
			int row = (ids[i] - portal) / 9;
			int column = (ids[i] - portal) % 9;
			if (flipRows) {
				row = 4 - row;
			}
			if (flipColumns) {
				column = 8 - column;
			}
			flipped[i] = (short)(row * 9 + column + portal);
		}
		return flipped;
	}
}
