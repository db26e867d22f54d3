/*
 * Decides win and loss. Each built house bumps a static counter whose setter loads the win scene
 * once the count reaches the number of Home objects. An empty unit list loads the game-over scene
 * unless a scene load is already flagged.
 */
using JalroNex.Game.Units;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameWinOverController : MonoBehaviour
{
    public static GameWinOverController Instance { get; private set; }
    public static int TotalHouseBuilded
    {
        // The setter calls through Instance, so houses must only be built while a controller
        // exists.
        get => _totalHouseBuilded; set {
            _totalHouseBuilded = value;
            Instance.OnHouseBuilded();
        }
    }

    [SerializeField] private int _houseCountToWin = 3;
    [SerializeField] private string _winSceneName;
    [SerializeField] private string _overSceneName;
    private static int _totalHouseBuilded;
    public bool SceneLoading = false;

    private void Awake()
    {
        // The serialized win count is replaced by the number of Home components, inactive ones
        // included.
        _houseCountToWin = FindObjectsByType<Home>(FindObjectsInactive.Include, FindObjectsSortMode.None).Length;

        _totalHouseBuilded = 0;

        Instance = this;
    }

    private void Start()
    {
        
    }

    private void OnEnable()
    {
        UnitManager.Instance.UnitListChanged += OnUnitListChanged;
    }

    private void OnHouseBuilded()
    {
        if (_totalHouseBuilded >= _houseCountToWin)
        {
            SceneLoading = true;
            SceneManager.LoadScene(_winSceneName);
        }
    }
    
    private void OnUnitListChanged()
    {
        Debug.Log(SceneLoading);
        // Checking SceneLoading keeps a menu return or a win from being followed by a game-over
        // load.
        if (!SceneLoading && UnitManager.UnitCount <= 0)
        {
            SceneManager.LoadScene(_overSceneName);
        }
    }

    private void OnSceneChanged(Scene current, Scene next)
    {
        Debug.Log(next.buildIndex);
        SceneLoading = true;
    }
}
