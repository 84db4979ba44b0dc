/*
 * Converts an integer 2D coordinate to a float Vector3 with a chosen z, which defaults to 0.
 */
using UnityEngine;

namespace Foundation.Extensions
{
    public static class Vector2IntExtensions
    {
        public static Vector3 ToVector3(this Vector2Int vector2Int, float z = 0)
            => new(vector2Int.x, vector2Int.y, z);
    }

}
