/*
 * Fills the camera's visible rectangle of a tilemap with one tile. It runs once on Start, every
 * frame, or on demand from the inspector context menu. The viewport corners are converted to world
 * space and then to cells. The code loops over the inclusive cell range and can skip cells that
 * already hold a tile.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class GrassGeneration : MonoBehaviour
{
    [Header("Ссылки")]
    [SerializeField] private Tilemap tilemap;
    [SerializeField] private Camera targetCamera;
    [SerializeField] private TileBase tileToPlace;

    [Header("Настройки")]
    [SerializeField] private bool fillOnlyEmptyCells = true;
    [SerializeField] private bool executeEveryFrame = false;
    [SerializeField] private bool executeOnce = true;

    private void Start()
    {
        if (executeOnce)
        {
            FillVisibleArea();
        }
    }

    private void Update()
    {
        if (executeEveryFrame)
        {
            FillVisibleArea();
        }
    }
    
    [ContextMenu("Заполнить видимую область")]
    public void FillVisibleArea()
    {
        if (tilemap == null)
        {
            Debug.LogError("Tilemap не назначен!");
            return;
        }

        if (targetCamera == null)
        {
            // A missing camera falls back to the main camera, and the result is kept for later
            // calls.
            targetCamera = Camera.main;
            if (targetCamera == null)
            {
                Debug.LogError("Основная камера не найдена!");
                return;
            }
        }

        if (tileToPlace == null)
        {
            Debug.LogError("Плитка не назначена!");
            return;
        }
        
        // Corners are taken at the near clip plane. For an orthographic camera, that rectangle
        // matches the visible area at any depth.
        Vector3 bottomLeft = targetCamera.ViewportToWorldPoint(
            new Vector3(0, 0, targetCamera.nearClipPlane));
        
        Vector3 topRight = targetCamera.ViewportToWorldPoint(
            new Vector3(1, 1, targetCamera.nearClipPlane));
        
        Vector3Int minCell = tilemap.WorldToCell(bottomLeft);
        Vector3Int maxCell = tilemap.WorldToCell(topRight);
        
        // Taking the min and max lets the loops run forward even if the cell layout flips an axis
        // relative to world space.
        int minX = Mathf.Min(minCell.x, maxCell.x);
        int maxX = Mathf.Max(minCell.x, maxCell.x);
        int minY = Mathf.Min(minCell.y, maxCell.y);
        int maxY = Mathf.Max(minCell.y, maxCell.y);
        
        // Bounds are inclusive, so partly visible edge cells are filled too; for example, cells -3
        // to 3 give 7 columns.
        for (int x = minX; x <= maxX; x++)
        {
            for (int y = minY; y <= maxY; y++)
            {
                Vector3Int cellPosition = new Vector3Int(x, y, 0);
                
                if (fillOnlyEmptyCells && tilemap.HasTile(cellPosition))
                    continue;
                
                tilemap.SetTile(cellPosition, tileToPlace);
            }
        }
        
        Debug.Log($"Заполнено плитками область от ({minX}, {minY}) до ({maxX}, {maxY})");
    }
}
