/*
 * Checks the singleton bases through Instance. A plain Singleton is built once, through its
 * non-public constructor, with OnInstantiate run on it, and Dispose makes the next Instance a new
 * one. A public constructor makes Instance throw. A MonoSingleton takes a component already in the
 * scene, and once that component is destroyed it makes a new one on a GameObject named after the
 * type.
 */
using RENRITIA.Utils;
using UnityEngine;
using Xunit;

public class SingletonTests : SceneTest
{
    class Counter : Singleton<Counter>
    {
        public int instantiated;
        Counter() { }
        public override void OnInstantiate() => instantiated++;
    }

    class PublicCounter : Singleton<PublicCounter>
    {
        public PublicCounter() { }
    }

    class Manager : MonoSingleton<Manager>
    {
        public int instantiated;
        public override void OnInstantiate() => instantiated++;
    }

    [Fact]
    public void InstanceIsBuiltOnceUntilDisposed()
    {
        var first = Counter.Instance;
        Assert.Same(first, Counter.Instance);
        Assert.Equal(1, first.instantiated);

        first.Dispose();
        Assert.NotSame(first, Counter.Instance);
    }

    [Fact]
    public void PublicConstructorIsRefused()
    {
        // Assert.Throws matches the exact type, so what Instance throws is the base Exception
        // itself.
        var error = Assert.Throws<System.Exception>(() => PublicCounter.Instance);
        Assert.StartsWith("Non-Public Constructor not found!", error.Message);
    }

    [Fact]
    public void MonoInstanceIsFoundInTheSceneElseMade()
    {
        var placed = new GameObject("placed").AddComponent<Manager>();
        Assert.Same(placed, Manager.Instance);
        Assert.Equal(1, placed.instantiated);

        // Destroying it clears Instance, so the next one is made on a new GameObject.
        Object.Destroy(placed.gameObject);
        var made = Manager.Instance;
        Assert.NotSame(placed, made);
        Assert.Equal("Manager", made.gameObject.name);
        Assert.Equal(1, made.instantiated);
    }
}
