/*
 * Neighbour layouts for grid nodes: square with or without diagonals, or hexagonal.
 */
using UnityEngine;

namespace ZalroVex
{
    public enum NodeConnectionType
    {
        RectangleWithDiagonals,
        RectangleNoDiagonals,
        Hexagone
    }
}
