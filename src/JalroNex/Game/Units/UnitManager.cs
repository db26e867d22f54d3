using System;
using System.Collections.Generic;
using UnityEngine;

namespace JalroNex.Game.Units
{
    /// <summary>
    /// Keeps the units in play. Runs early so Instance exists when GameWinOverController enables.
    /// </summary>
    [DefaultExecutionOrder(-9999)]
    public class UnitManager : MonoBehaviour
    {
        public static UnitManager Instance { get; private set; }
        public static int UnitCount => _units.Count;

        public Action UnitListChanged;

        private static readonly List<Unit> _units = new List<Unit>();

        private void Awake()
        {
            Instance = this;
        }

        public static IEnumerable<Unit> GetUnits()
        {
            return _units;
        }

        internal static void AddUnit(Unit unit)
        {
            _units.Add(unit);
            Instance?.UnitListChanged?.Invoke();
        }

        /// <summary>
        /// Also raised during a scene's teardown, while the manager itself is going.
        /// </summary>
        internal static void RemoveUnit(Unit unit)
        {
            _units.Remove(unit);
            Instance?.UnitListChanged?.Invoke();
        }
    }
}
