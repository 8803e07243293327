/*
 * Stretches a road-strip mesh to a given length and checks each frame whether its flat footprint
 * rectangle overlaps the car's rectangle. It tells the car once when they start overlapping and
 * once when they stop. changeSize must run before Update, because it sets rect and carController.
 */
using UnityEngine;
using System.Collections;

public class ExtraTime : MonoBehaviour {
	[Range(0,100)] public float length = 10;

	public CarController carController;
	public Rect rect;

	ArrayList farEndVertices;
	float halfWidth;
	ArrayList nearEndVertices;
	bool wasColliding;
	ArrayList yEndUVS;

	public ExtraTime() {
		ArrayList nearEnd = new ArrayList();
		nearEnd.Add(2);
		nearEnd.Add(3);
		nearEnd.Add(10);
		nearEnd.Add(11);
		nearEndVertices = nearEnd;

		ArrayList farEnd = new ArrayList();
		farEnd.Add(6);
		farEnd.Add(7);
		farEndVertices = farEnd;

		ArrayList yEnd = new ArrayList();
		yEnd.Add(2);
		yEnd.Add(3);
		yEndUVS = yEnd;
		halfWidth = 1.59f;
	}

	public void changeSize(float newLength) {
		length = newLength;
		carController = CarController.instance;

		Mesh mesh = gameObject.GetComponent<MeshFilter>().mesh;
		Vector3[] vertices = mesh.vertices;
		Vector2[] uvs = mesh.uv;

		// Vertices in the near list move to z = length, those in the far list to z = length + 0.4,
		// and the listed UV rows get v = 0.25 * length, so length 20 gives v = 5.
		for (int i = 0; i < vertices.Length; i++) {
			if (nearEndVertices.IndexOf(i) >= 0)
				vertices[i].z = length;
			if (farEndVertices.IndexOf(i) >= 0)
				vertices[i].z = (length + 0.4f);
			if (yEndUVS.IndexOf(i) >= 0)
				uvs[i].y = 0.25f * length;
		}
		
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.RecalculateBounds();

		// The footprint spans halfWidth on each side of the strip's x (3.18 wide) and runs length
		// forward from its z.
		rect = new Rect(transform.position.x - halfWidth, transform.position.z, halfWidth * 2, length);
	}

	void Start() {
	}

	void Update() {
		if (rect.Overlaps(carController.rect)) {
			// wasColliding turns the ongoing overlap into single enter and exit calls.
			if (!wasColliding) {
				wasColliding = true;
				carController.ExtraTimeColliderEnter();
			}
		} else if (wasColliding) {
			wasColliding = false;
			carController.ExtraTimeColliderExit();
		}
	}
}
