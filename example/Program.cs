// Plays the host's part: builds the scene a Unity user would set up, then plays one frame an
// argument, `x,y` moving the square there first and `space` holding Space.
using System;
using System.Globalization;
using System.Linq;
using RENRITIA.Utils;
using UnityEngine;

// The scene's owner, built the first time it is asked for, as a game's level would be.
class Level : MonoSingleton<Level>
{
    public Transform square;

    public override void OnInstantiate()
    {
        var bubble = new GameObject("bubble") { tag = "bubble" };
        bubble.transform.localScale = new Vector3(2, 1, 1);
        square = new GameObject("square").transform;
        square.gameObject.AddComponent<BoxCollider2D>();
        var zone = new GameObject("zone").transform;
        zone.position = new Vector3(2, 0, 0);
        zone.localScale = new Vector3(3, 3, 1);
        var connector = new GameObject("connector").AddComponent<TriangleConnectorEntity>();
        connector.objectB = square;
        connector.triggerZone = zone;
    }
}

static class Program
{
    static void Main(string[] args)
    {
        var square = Level.Instance.square;
        for (int frame = 1; frame <= args.Length; frame++)
        {
            bool space = args[frame - 1] == "space";
            if (!space)
            {
                var xy = args[frame - 1].Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                square.position = new Vector3(xy[0], xy[1], 0);
            }
            Engine.Frame(space ? new[] { KeyCode.Space } : new KeyCode[0]);

            var triangle = GameObject.Find("Triangle");
            Console.WriteLine($"frame {frame}: square {square.position}, " +
                (triangle == null ? "no triangle" : "triangle " + string.Join(" ", triangle.GetComponent<MeshFilter>().mesh.vertices)));
            var parent = GameObject.Find("ParentObject");
            if (parent == null) continue;
            var collider = triangle == null ? null : triangle.GetComponent<PolygonCollider2D>();
            Console.WriteLine("  under ParentObject: " + string.Join(", ", parent.transform.Cast<Transform>().Select(t => t.gameObject.name)) +
                "; isKinematic " + parent.GetComponent<Rigidbody2D>().isKinematic +
                "; collider points " + (collider == null ? "none" : string.Join(" ", collider.points)));
        }
        Engine.Quit();
    }
}
