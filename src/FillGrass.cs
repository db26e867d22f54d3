/*
 * Paints a square of tiles on Start over cells from -_fillSize to _fillSize - 1 on both axes; for
 * example, size 2 fills 16 cells from (-2,-2) to (1,1).
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class FillGrass : MonoBehaviour
{
    [SerializeField] private Tilemap _tilemap;
    [SerializeField] private TileBase _fillTile;
    [SerializeField] private int _fillSize;

    private void Start()
    {
        for (int x = -_fillSize; x < _fillSize; x++)
        {
            for (int y = -_fillSize; y < _fillSize; y++)
            {
                _tilemap.SetTile(new Vector3Int(x, y), _fillTile);
            }
        }
    }
}
