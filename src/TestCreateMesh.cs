/*
 * Builds a flat triangle-fan mesh in the XY plane: a centre vertex plus rim points at Radius,
 * making `point` wedges that span `angle` degrees. The mesh is assigned to this object's
 * MeshFilter. TangentSolver fills per-vertex tangents for a given mesh from its positions, normals
 * and UVs, so that mesh must already have normals and uv.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestCreateMesh : MonoBehaviour {

	public float Radius = 0.5f;
	public int point = 10;
	public int angle = 360;

	float x;
	float y;
	// Use this for initialization
	void Start () {
		MakeCircle();
	}

	public void MakeCircle()
	{
		int pointNumber = point;
		// Degrees per wedge; example: point 10 and angle 360 give 36.
		float theta_scale = this.angle/(float)pointNumber;
		
		List<Vector3> vertexList = new List<Vector3>();
		List<int> triList = new List<int>();
		// Rotation about Z that carries one rim vertex to the next.
		Quaternion q = Quaternion.Euler(0,0,theta_scale);
		vertexList.Add(new Vector3(0,0,0));
		// The rim starts at the top, (0, Radius, 0).
		vertexList.Add(new Vector3(0,Radius,0));
		vertexList.Add(q* vertexList[1]);
		triList.Add(0);
		triList.Add(1);
		triList.Add(2);
		// Each pass adds the triangle (centre, last vertex, index of the vertex about to be added)
		// and then appends that vertex. The fan ends with point + 2 vertices and point triangles;
		// for 10, that is 12 vertices and 10 triangles. With 360 degrees, the last vertex sits on
		// the first rim vertex without sharing it.
		for(int i = 0; i< pointNumber-1;i++)
		{
			triList.Add(0);
			triList.Add(vertexList.Count-1);
			triList.Add(vertexList.Count);

			vertexList.Add(q*vertexList[vertexList.Count-1]);
		}
		
		Mesh mesh = new Mesh();//创建新的网格
		mesh.vertices = vertexList.ToArray();
		mesh.triangles = triList.ToArray();
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		meshFilter.mesh = mesh;
	}

	/// <summary>
	/// For each triangle, solves the edge vectors against the UV differences to get the directions
	/// of increasing u (sdir) and v (tdir), and adds both to all three vertices. Then for each
	/// vertex it makes the summed u direction perpendicular to the normal and stores a handedness
	/// sign in w.
	/// </summary>
	public void TangentSolver(Mesh theMesh)
	{
		int vertexCount = theMesh.vertexCount;
		Vector3[] vertices = theMesh.vertices;
		Vector3[] normals = theMesh.normals;
		Vector2[] texcoords = theMesh.uv;
		int[] triangles = theMesh.triangles;
		// Assumes triangles.Length is a multiple of 3; any leftover indices are skipped.
		int triangleCount = triangles.Length / 3;

		Vector4[] tangents = new Vector4[vertexCount];
		Vector3[] tan1 = new Vector3[vertexCount];
		Vector3[] tan2 = new Vector3[vertexCount];

		int tri = 0;
		for (int i = 0; i < (triangleCount); i++)
		{
			int i1 = triangles[tri];
			int i2 = triangles[tri + 1];
			int i3 = triangles[tri + 2];
			
			Vector3 v1 = vertices[i1];
			Vector3 v2 = vertices[i2];
			Vector3 v3 = vertices[i3];
			
			Vector2 w1 = texcoords[i1];
			Vector2 w2 = texcoords[i2];
			Vector2 w3 = texcoords[i3];
			
			float x1 = v2.x - v1.x;
			float x2 = v3.x - v1.x;
			float y1 = v2.y - v1.y;
			float y2 = v3.y - v1.y;
			float z1 = v2.z - v1.z;
			float z2 = v3.z - v1.z;
			
			float s1 = w2.x - w1.x;
			float s2 = w3.x - w1.x;
			float t1 = w2.y - w1.y;
			float t2 = w3.y - w1.y;
			
			// Divides by the triangle's UV determinant, so its UVs must not be collinear.
			float r = 1.0f / (s1 * t2 - s2 * t1);
			Vector3 sdir = new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
			Vector3 tdir = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);
			
			tan1[i1] += sdir;
			tan1[i2] += sdir;
			tan1[i3] += sdir;
			
			tan2[i1] += tdir;
			tan2[i2] += tdir;
			tan2[i3] += tdir;
			
			tri += 3;  
		}
		
		for (int i = 0; i < (vertexCount); i++)
		{
			Vector3 theNormal = normals[i];
			Vector3 theTangent = tan1[i];
			// Normalises the normal and makes the tangent a unit vector perpendicular to it.
			Vector3.OrthoNormalize(ref theNormal, ref theTangent);
			
			tangents[i].x = theTangent.x;
			tangents[i].y = theTangent.y;
			tangents[i].z = theTangent.z;
			
			// w is -1 when cross(normal, tangent) points against the accumulated v direction,
			// otherwise 1.
			tangents[i].w = (Vector3.Dot(Vector3.Cross(theNormal, theTangent), tan2[i]) < 0.0) ? -1.0f : 1.0f;
		}
		theMesh.tangents = tangents;
	}
}
