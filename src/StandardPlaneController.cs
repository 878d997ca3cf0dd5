/*
 * Builds a two-triangle quad with 0-to-1 UVs and assigns it to the MeshFilter on this object or a
 * child.
 */
using UnityEngine;

public class StandardPlaneController : MonoBehaviour
{
		public StandardPlaneController ()
		{
		}

		public void CreatePlane (Rect rect)
		{
				Mesh mesh = new Mesh ();
				GetComponentInChildren<MeshFilter> ().mesh = mesh;
				Vector3[] vert = new Vector3[4];
		
				vert [0] = new Vector3 (rect.x, rect.y, 0);
				// rect.width and rect.height act as the far x and y coordinates, not sizes:
				// Rect(-s, -s, s, s) makes a square from -s to s on both axes.
				vert [1] = new Vector3 (rect.width, rect.y, 0);
				vert [2] = new Vector3 (rect.x, rect.height, 0);
				vert [3] = new Vector3 (rect.width, rect.height, 0);

				int[] tri = new int[6];

				tri [0] = 0;	
				tri [1] = 2;	
				tri [2] = 3;	
	
				tri [3] = 0;	
				tri [4] = 3;	
				tri [5] = 1;	

				mesh.vertices = vert;
				mesh.triangles = tri;

				Vector2[] uv = new Vector2[4];
				uv [0] = new Vector2 (0f, 0f);
				uv [1] = new Vector2 (1f, 0f);
				uv [2] = new Vector2 (0f, 1f);
				uv [3] = new Vector2 (1f, 1f);
				mesh.uv = uv;
		}
}
