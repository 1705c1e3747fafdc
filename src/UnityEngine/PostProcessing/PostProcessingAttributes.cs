/*
 * Property attributes for custom drawers: a name with a dirty flag, a minimum float value, a
 * method name for a trackball, and a marker for trackball groups with no data.
 */
namespace UnityEngine.PostProcessing
{
    public sealed class GetSetAttribute : PropertyAttribute
    {
        public readonly string name;
        public bool dirty;

        public GetSetAttribute(string name)
        {
            this.name = name;
        }
    }
}

namespace UnityEngine.PostProcessing
{
    public sealed class MinAttribute : PropertyAttribute
    {
        /// <summary>
        /// Stored exactly as given, with no range check in the constructor.
        /// </summary>
        public readonly float min;

        public MinAttribute(float min)
        {
            this.min = min;
        }
    }
}

namespace UnityEngine.PostProcessing
{
    public sealed class TrackballAttribute : PropertyAttribute
    {
        public readonly string method;

        public TrackballAttribute(string method)
        {
            this.method = method;
        }
    }
}

namespace UnityEngine.PostProcessing
{
    public sealed class TrackballGroupAttribute : PropertyAttribute
    {
        /// <summary>
        /// Carries no data; the attribute's presence is the only information it gives.
        /// </summary>
        public TrackballGroupAttribute()
        {
        }
    }
}
