// Stand-in for the Unity engine: the UnityAction delegates that UnityEvent listeners have.
namespace UnityEngine.Events
{
    /// <summary>A listener of a UnityEvent without arguments.</summary>
    public delegate void UnityAction();

    /// <summary>A listener of a UnityEvent with one argument.</summary>
    public delegate void UnityAction<T0>(T0 arg0);
}
