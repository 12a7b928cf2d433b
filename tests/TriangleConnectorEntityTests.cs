/*
 * Drives TriangleConnectorEntity frame by frame through Engine.Frame in a scene built here: a
 * bubble tagged "bubble" with scale 2 by 1 at the origin, a unit square, and a 3 by 3 zone centred
 * at (2, 0, 0). The tests check when a Triangle appears, that it follows the square and goes when
 * the square leaves the zone, and what Space gathers under ParentObject. They also check the
 * messages logged for a missing bubble, a repeated ParentObject and a square without a
 * BoxCollider2D.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TriangleConnectorEntityTests : SceneTest
{
    /// <summary>
    /// The object has no parent yet, so setting position sets its localPosition directly.
    /// </summary>
    static Transform Place(string name, Vector3 position, Vector3 scale)
    {
        var transform = new GameObject(name).transform;
        transform.position = position;
        transform.localScale = scale;
        return transform;
    }

    static Transform Bubble()
    {
        var bubble = Place("bubble", new Vector3(0, 0, 0), new Vector3(2, 1, 1));
        bubble.gameObject.tag = "bubble";
        return bubble;
    }

    // A unit square at (x, 0, 0) and its own trigger zone around (2, 0, 0).
    static TriangleConnectorEntity Connector(float x, bool boxCollider = true)
    {
        var square = Place("square", new Vector3(x, 0, 0), new Vector3(1, 1, 1));
        if (boxCollider) square.gameObject.AddComponent<BoxCollider2D>();
        var connector = new GameObject("connector").AddComponent<TriangleConnectorEntity>();
        connector.objectB = square;
        connector.triggerZone = Place("zone", new Vector3(2, 0, 0), new Vector3(3, 3, 1));
        return connector;
    }

    /// <summary>
    /// Vector3 prints with two decimals in the invariant culture, so the expected strings hold
    /// rounded values, not exact ones.
    /// </summary>
    static string Vertices(GameObject triangle) => string.Join(" ", triangle.GetComponent<MeshFilter>().mesh.vertices);

    static string[] Children(GameObject parent) => parent.transform.Cast<Transform>().Select(t => t.gameObject.name).ToArray();

    [Fact]
    public void WithoutABubbleNoTriangleAppears()
    {
        Connector(2);
        var log = Logged(() =>
        {
            Engine.Frame();
            Engine.Frame(KeyCode.Space);
        });
        Assert.Contains("No object found with Tag 'bubble'", log);
        Assert.Null(GameObject.Find("Triangle"));
        Assert.Null(GameObject.Find("ParentObject"));
    }

    [Fact]
    public void TriangleLinksTheSquareToTheBubbleWhileInTheZone()
    {
        Bubble();
        var connector = Connector(2);
        Engine.Frame();
        var triangle = GameObject.Find("Triangle");
        Assert.Equal("bubble", triangle.tag);
        // The triangle is parented to the connector's own GameObject, as its only child.
        Assert.Same(triangle.transform, Assert.Single(connector.transform.Cast<Transform>()));
        Assert.Equal(1f, triangle.transform.localPosition.z);
        var renderer = triangle.GetComponent<MeshRenderer>();
        Assert.Equal(10, renderer.sortingOrder);
        Assert.Equal("Custom/Bubble", renderer.material.shader.name);
        Assert.Equal("(1.20, 0.00, 0.00) (0.90, -0.25, 0.00) (0.90, 0.25, 0.00)", Vertices(triangle));

        connector.objectB.position = new Vector3(5, 0, 0);
        Engine.Frame();
        // The overloaded == treats a destroyed object as null, but Assert.Null only tests the
        // reference, so Assert.Null would fail on the destroyed triangle.
        Assert.True(triangle == null);

        connector.objectB.position = new Vector3(2, 0, 0);
        Engine.Frame();
        var again = GameObject.Find("Triangle");
        Assert.NotNull(again);

        // Within the zone the same triangle and mesh follow the square, off the axis too.
        var mesh = again.GetComponent<MeshFilter>().mesh;
        connector.objectB.position = new Vector3(2, 0.5f, 0);
        Engine.Frame();
        Assert.Same(again, GameObject.Find("Triangle"));
        Assert.Same(mesh, again.GetComponent<MeshFilter>().mesh);
        Assert.Equal("(1.21, 0.30, 0.00) (0.86, -0.04, 0.00) (0.74, 0.44, 0.00)", Vertices(again));
    }

    [Fact]
    public void SpaceConfirmsUnderOneParentObject()
    {
        var bubble = Bubble();
        var connector = Connector(5);
        // Outside the zone there is no triangle, so Space does nothing.
        Engine.Frame(KeyCode.Space);
        Assert.Null(GameObject.Find("ParentObject"));
        connector.objectB.position = new Vector3(2, 0, 0);
        Engine.Frame();
        bubble.position = new Vector3(0, 1, 0);
        Engine.Frame(KeyCode.Space);

        var parent = GameObject.Find("ParentObject");
        // ParentObject sits at (0, 1, 0), where the bubble was moved before Space, not at the
        // origin.
        Assert.Equal("(0.00, 1.00, 0.00)", parent.transform.position.ToString());
        Assert.False(parent.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(new[] { "bubble", "Triangle" }, Children(parent));
        var points = GameObject.Find("Triangle").GetComponent<PolygonCollider2D>().points;
        // These points match the vertices first asserted above with z dropped, even though the
        // bubble has since moved up to y 1.
        Assert.Equal("(1.20, 0.00) (0.90, -0.25) (0.90, 0.25)", string.Join(" ", points));
        Assert.False(connector.enabled);

        // FindWithTag returns the first tagged object in scene order, which is still the bubble,
        // now under ParentObject.
        var second = Connector(2);
        var log = Logged(() =>
        {
            Engine.Frame();
            Engine.Frame(KeyCode.Space);
        });
        Assert.Contains("ParentObject already exists", log);
        // The second Triangle joins the existing ParentObject despite the logged message.
        Assert.Equal(new[] { "bubble", "Triangle", "Triangle" }, Children(parent));
        Assert.False(second.enabled);
    }

    [Fact]
    public void SquareWithoutColliderGivesTheTipFromItsPosition()
    {
        Bubble();
        Connector(2, boxCollider: false);
        var log = Logged(() => Engine.Frame());
        Assert.Contains("Object B (Square) is missing a BoxCollider2D!", log);
        // With the box, whose left edge is at x 1.5, the tip was 1.20. From the bare position 2 it
        // is 1.70, which is 0.5 further along x, the box's half width.
        Assert.StartsWith("(1.70, 0.00, 0.00) ", Vertices(GameObject.Find("Triangle")));
    }
}
