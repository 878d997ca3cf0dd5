/*
 * When ShowGrid is set, draws four horizontal and eight vertical lines through the cell centres of
 * a 26 by 13 area, parented to this object.
 */
using UnityEngine;

public class DebugPuzzleGridManager : MonoBehaviour {

	public LineRenderer lineRendererPrefab;
	public bool ShowGrid;
	// Use this for initialization
	void Start ()
	{
		if (!ShowGrid) return;
		
		Rect gridRect = new Rect(-13f, 5f, 26f, 13f);
		int lineColumn = 8;
		int lineRow = 4;
		
		for (int i = 0; i < lineRow; i++) {
			// yMin is treated as the top edge and rows go downward. Rows are 3.25 high, which puts
			// the lines at y 3.375, 0.125, -3.125 and -6.375.
			float lineY = gridRect.yMin - gridRect.height/lineRow * i - (gridRect.height/lineRow)*0.5f;
			LineRenderer horiLine = Instantiate(lineRendererPrefab) as LineRenderer;
			horiLine.SetVertexCount(2);
			horiLine.SetPosition(0, new Vector3(gridRect.xMin, lineY, lineY));
			horiLine.SetPosition(1, new Vector3(gridRect.xMax, lineY, lineY));
			horiLine.transform.parent = transform;
		}
		
		for (int i = 0; i < lineColumn; i++) {
			// Width 26 over 8 columns puts lines at -13 + 3.25i + 1.625, so the first is at
			// -11.375.
			float lineX = gridRect.xMin + (gridRect.xMax - gridRect.xMin)/lineColumn * i + ((gridRect.xMax - gridRect.xMin)/lineColumn)*0.5f;
			LineRenderer vertLine = Instantiate(lineRendererPrefab) as LineRenderer;
			vertLine.SetVertexCount(2);
			vertLine.SetPosition(0, new Vector3(lineX, gridRect.yMin, gridRect.yMin));
			vertLine.SetPosition(1, new Vector3(lineX, gridRect.yMin - gridRect.height, gridRect.yMin - gridRect.height));
			vertLine.transform.parent = transform;
		}
	}
}
