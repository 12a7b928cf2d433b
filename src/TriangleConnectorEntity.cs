using UnityEngine;

public class TriangleConnectorEntity : MonoBehaviour
{
    private Transform objectA;
    public Transform objectB;
    public Transform triggerZone;
    private GameObject triangleInstance;
    private bool isConfirmed = false;

    public float distanceToSurface = 0.3f;
    public float baseLength = 0.5f;
    public float baseInset = -0.1f;

    private void Start()
    {
        if (objectA == null)
        {
            GameObject taggedObject = GameObject.FindWithTag("bubble");
            if (taggedObject != null)
            {
                objectA = taggedObject.transform;
                Debug.Log("Found objectA: " + taggedObject.name);
            }
            else
            {
                Debug.LogError("No object found with Tag 'bubble'. Please check your scene.");
            }
        }
    }

    private void Update()
    {
        if (objectA != null && objectB != null)
        {
            // Space confirms only while a triangle exists, so not while objectB is outside the zone.
            if (Input.GetKeyDown(KeyCode.Space) && triangleInstance != null) // Confirm on Space key press
            {
                ConfirmEntities();
            }
            else if (!isConfirmed && IsInsideArea()) // Check if objectB is within triggerZone
            {
                UpdateTriangle();
            }
            else if (!isConfirmed && triangleInstance != null) 
            {
                Destroy(triangleInstance); // Destroy triangle if objectB leaves the area before confirmation
            }
        }
    }

    private bool IsInsideArea()
    {
        if (triggerZone == null || objectB == null)
        {
            return false;
        }

        Vector3 zonePosition = triggerZone.position;
        // localScale stands in for the zone's size, so the test assumes a unit-sized, unrotated
        // zone with no scaled parent; z is not checked.
        Vector3 zoneBounds = triggerZone.localScale;

        Vector3 objectBPosition = objectB.position;

        // Check if objectB's position is inside the bounds of triggerZone
        bool isInside = (objectBPosition.x >= zonePosition.x - zoneBounds.x / 2 &&
                         objectBPosition.x <= zonePosition.x + zoneBounds.x / 2) &&
                        (objectBPosition.y >= zonePosition.y - zoneBounds.y / 2 &&
                         objectBPosition.y <= zonePosition.y + zoneBounds.y / 2);

        return isInside;
    }

    private void UpdateTriangle()
    {
        // Points from objectB toward objectA; if the two share a position this is the zero vector
        // and the triangle collapses.
        Vector3 direction = (objectA.position - objectB.position).normalized;

        // Compute the tip position (vertex point)
        Vector3 tip = GetSquareSurfacePoint(objectB, direction) + direction * distanceToSurface;

        // Compute the base points (two points on the ellipse surface of objectA)
        Vector3 baseCenter = GetEllipseSurfacePoint(objectA, objectB.position) - direction * baseInset;
        // Rotates direction 90 degrees in the XY plane, so the base runs across the line between
        // the two objects; any z part of direction is dropped.
        Vector3 perpendicular = new Vector3(-direction.y, direction.x, 0).normalized;
        // The base is centred on the ellipse point, e.g. baseLength 0.5 puts each corner 0.25
        // either side of it.
        Vector3 base1 = baseCenter + perpendicular * (baseLength / 2);
        Vector3 base2 = baseCenter - perpendicular * (baseLength / 2);

        // Generate or update the triangle entity
        GenerateTriangleEntity(tip, base1, base2);
    }

    private void GenerateTriangleEntity(Vector3 tip, Vector3 base1, Vector3 base2)
    {
        if (triangleInstance != null)
        {
            UpdateTriangleMesh(triangleInstance, tip, base1, base2);
            return;
        }

        // Create a new Triangle entity
        triangleInstance = new GameObject("Triangle");
        triangleInstance.transform.SetParent(transform);
        triangleInstance.tag = "bubble";
    // SetParent keeps the new object at the world origin, so this changes only z; the mesh vertices
    // are world positions, so the drawn triangle lines up with the objects unless this object is
    // tilted out of the XY plane, or both rotated and unevenly scaled.
    Vector3 currentPosition = triangleInstance.transform.localPosition;

    // Set the z value to 1
    triangleInstance.transform.localPosition = new Vector3(currentPosition.x, currentPosition.y, 1f);

        // Set up the mesh
        MeshFilter meshFilter = triangleInstance.AddComponent<MeshFilter>();
        MeshRenderer meshRenderer = triangleInstance.AddComponent<MeshRenderer>();
        Material material = new Material(Shader.Find("Custom/Bubble"));
        material.SetColor("_OutlineLayer", new Color(170/255.0f, 0/255.0f, 0/255.0f)); // #AA0000
        meshRenderer.material = material;
        // The mesh is built from world-space points each frame while the triangle is still a child
        // of this object.
        meshRenderer.sortingOrder = 10; // sort above all graph lines
        UpdateTriangleMesh(triangleInstance, tip, base1, base2);
    }

    private void UpdateTriangleMesh(GameObject triangle, Vector3 tip, Vector3 base1, Vector3 base2)
    {
        MeshFilter meshFilter = triangle.GetComponent<MeshFilter>();

        if (meshFilter != null)
        {
            // The triangle's one Mesh (made on first read) is edited every frame while objectB
            // stays in the zone.
            Mesh mesh = meshFilter.mesh;
            mesh.vertices = new Vector3[] { tip, base1, base2 };
            mesh.triangles = new int[] { 0, 1, 2 };
            mesh.RecalculateNormals();
        }
    }

    private void ConfirmEntities()
    {
        isConfirmed = true;

        // Check if ParentObject exists, else create it
        GameObject parentObject = GameObject.Find("ParentObject");
        if (parentObject == null)
        {
            parentObject = new GameObject("ParentObject");
            // Only the first confirm creates ParentObject and moves objectA under it; later
            // confirms add their triangle to the one already there.
            parentObject.transform.position = objectA.position;
            parentObject.AddComponent<Rigidbody2D>().isKinematic = false;
            objectA.SetParent(parentObject.transform); // Set objectA as a child
        }
        else
        {
            Debug.Log("ParentObject already exists. Adding new entities under it.");
        }

        // Add Triangle under ParentObject
        if (triangleInstance != null)
        {
            // The triangle moves under the physics body, and its collider is built from the same
            // vertices as its mesh.
            triangleInstance.transform.SetParent(parentObject.transform);
            PolygonCollider2D triangleCollider = triangleInstance.AddComponent<PolygonCollider2D>();
            UpdateTriangleCollider(triangleCollider);
        }

        // Cease further operations
        enabled = false;
    }

    private void UpdateTriangleCollider(PolygonCollider2D triangleCollider)
    {
        if (triangleInstance == null)
        {
            Debug.LogWarning("Triangle instance is null. Cannot update collider.");
            return;
        }

        // Get the MeshFilter component from the triangleInstance
        MeshFilter triangleMeshFilter = triangleInstance.GetComponent<MeshFilter>();

        if (triangleMeshFilter != null && triangleMeshFilter.mesh != null)
        {
            // Get the vertices of the Triangle's mesh
            Vector3[] meshVertices = triangleMeshFilter.mesh.vertices;

            // Convert Vector3[] to Vector2[] for the PolygonCollider2D
            Vector2[] colliderPoints = new Vector2[meshVertices.Length];
            for (int i = 0; i < meshVertices.Length; i++)
            {
                // z is dropped; the points are read in the triangle's local space, so they match
                // the mesh only while its transform keeps the world mapping it had when the mesh
                // was built.
                colliderPoints[i] = meshVertices[i]; // Convert Vector3 to Vector2
            }

            // Assign the converted points to the collider
            triangleCollider.points = colliderPoints;
        }
        else
        {
            Debug.LogWarning("Triangle instance does not have a valid MeshFilter or Mesh.");
        }
    }


    // Utility to calculate a point on a square's surface
    private Vector3 GetSquareSurfacePoint(Transform square, Vector3 direction)
    {
        BoxCollider2D squareCollider = square.GetComponent<BoxCollider2D>();
        if (squareCollider != null)
        {
            Bounds bounds = squareCollider.bounds;

            // Determine intersection with the dominant axis edges
            if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y)) // Prioritize X-axis edges
            {
                float surfaceX = direction.x > 0 ? bounds.max.x : bounds.min.x; // Use the actual collider edge
                // Moves along the ray from the centre until x reaches the collider edge, keeping
                // the slope direction.y / direction.x.
                return new Vector3(surfaceX, square.position.y + direction.y * (surfaceX - square.position.x) / direction.x, square.position.z);
            }
            else // Y-axis edges
            {
                float surfaceY = direction.y > 0 ? bounds.max.y : bounds.min.y; // Use the actual collider edge
                return new Vector3(square.position.x + direction.x * (surfaceY - square.position.y) / direction.y, surfaceY, square.position.z);
            }
        }
        else
        {
            Debug.LogWarning("Object B (Square) is missing a BoxCollider2D!");
        }

        return square.position; // Fallback for no collider
    }

    // Utility to calculate a point on an ellipse's surface
    private Vector3 GetEllipseSurfacePoint(Transform ellipse, Vector3 targetPosition)
    {
        Vector3 direction = (targetPosition - ellipse.position).normalized;
        // Half of localScale is used as the radius, so this assumes the shape's mesh is one unit
        // across before scaling and ignores any parent scale or rotation.
        float radiusX = ellipse.localScale.x / 2;
        float radiusY = ellipse.localScale.y / 2;

        // Compute the point on the ellipse's surface
        float scale = 1 / Mathf.Sqrt((Mathf.Pow(direction.x / radiusX, 2) + Mathf.Pow(direction.y / radiusY, 2)));
        return ellipse.position + direction * scale;
    }
}
