/*
 * Projects 3D vectors to 2D and averages lists of 3D vectors.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Foundation.Extensions
{
    public static class Vector3Extensions
    {
        /// <summary>
        /// Keeps x and y and drops z.
        /// </summary>
        public static Vector2 ToVector2(this Vector3 vector3)
            => new(vector3.x, vector3.y);
        
        /// <summary>
        /// Sums every element and divides by the count; an empty list yields NaN components.
        /// </summary>
        public static Vector3 Average(List<Vector3> vectors)
        {
            Vector3 result = Vector3.zero;
            
            for (var i = 0; i < vectors.Count; i++)
                result += vectors[i];

            return result / vectors.Count;
        }
        
        /// <summary>
        /// Ignores the receiver and averages only the given list.
        /// </summary>
        public static Vector3 Average(this Vector3 vector3, List<Vector3> vectors)
            => Average(vectors);
    }

}
