/*
 * Converts 2D vectors into 3D ones and averages lists of 2D vectors.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Foundation.Extensions
{
    public static class Vector2Extensions
    {
        public static Vector3 ToVector3(this Vector2 vector2, float z = 0)
            => new(vector2.x, vector2.y, z);
        
        /// <summary>
        /// Maps the 2D vector onto the horizontal plane: x stays x, the 2D y becomes z, and the
        /// given y sets the height.
        /// </summary>
        public static Vector3 ToVector3Top(this Vector2 vector2, float y = 0)
            => new(vector2.x, y, vector2.y);
        
        /// <summary>
        /// Sums every element and divides by the count; an empty list gives 0/0, so both components
        /// are NaN.
        /// </summary>
        public static Vector2 Average(List<Vector2> vectors)
        {
            Vector2 result = Vector2.zero;
            
            for (var i = 0; i < vectors.Count; i++)
                result += vectors[i];

            return result / vectors.Count;
        }
        
        /// <summary>
        /// The receiver vector is not used, and the result depends only on the list.
        /// </summary>
        public static Vector2 Average(this Vector2 vector2, List<Vector2> vectors)
            => Average(vectors);
    }

}
