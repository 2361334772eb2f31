using UnityEngine;

public class Waves : MonoBehaviour {
	public float scale = 0.1f;        //The scale of the wave
	public float speed = 1.0f;        //The speed of the wave
	public float noiseStrength = 1f;  //Parameters for doing the wavy surface.
	public float noiseWalk = 1f;
	
	
	//We store the original vertices here
	private Vector3[] _vertices;
	private int _vertexCount;
	
	private Mesh _mesh;		
	
	public void Start () {
		_mesh = GetComponent<MeshFilter>().mesh; //Get the mesh
		_vertices = _mesh.vertices; //and its vertices
		_vertexCount = _vertices.Length; //store number of vertices
	}
	
	public void Update () {
		Vector3[] updatedVertices = new Vector3[_vertexCount];
		for(int i=0; i < _vertexCount; i++) { //for each vertex
			Vector3 v = _vertices[i]; //get original vertex
			//and offset it by a sine wave
			v.y += Mathf.Sin(Time.time * speed + _vertices[i].x + _vertices[i].y + _vertices[i].z) * scale; //modify the y value
			//what the line above is doing is basically taking the sin() function, and using Time.time * speed as the x input.
			updatedVertices[i] = v; //and store the output in the mesh vertex
		}
		//and set the vertices set to our new vertices
		_mesh.vertices = updatedVertices;
		
		_mesh.RecalculateNormals(); //mostly for lighting reason
	}
}
