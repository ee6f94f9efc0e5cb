/*
 * Property attribute that records a float lower bound for the field it marks.
 */
namespace UnityEngine.PostProcessing
{
    public sealed class MinAttribute : PropertyAttribute
    {
        public readonly float min;
        
        public MinAttribute(float min)
        {
            this.min = min;
        }
    }
}
