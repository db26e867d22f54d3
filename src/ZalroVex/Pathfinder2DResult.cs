/*
 * Result of a 2D grid path search: the path as grid cells, whether one was found, and its weighted
 * and plain distances.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZalroVex
{
    public struct Pathfinder2DResult
    {
        public List<Vector2Int> Path;
        public Pathfinder2DResultStatus Status;
        public float weightedDistance;
        public float distance;
    }

    public enum Pathfinder2DResultStatus
    {
        SUCCESS,
        NOT_FOUND
    }
}
