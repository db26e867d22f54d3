/*
 * Drives one night raider. At night it walks straight toward the nearest free unit, grabs the
 * first unit its radius-1 overlap check finds, and carries it along the navigation mesh to spawn
 * point 1, where both are destroyed. While empty-handed it also hammers tilemap blocks it touches,
 * on a cooldown taken from EnemyData. At day it drops any carried unit and runs to the same spawn
 * point at four times its starting speed, removing itself on arrival.
 */
using System;
using System.Linq;
using JalroNex.Game.Units;
using JalroNex.Game.World;
using LitMotion;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Tilemaps;

namespace JalroNex.Game.Enemies
{
    [RequireComponent(typeof(NavMeshAgent))]
    [RequireComponent(typeof(Animator))]
    public class Enemy : MonoBehaviour, IHealthContainer
    {
        /// <summary>
        /// Animator parameter ids are hashed once and shared by all enemies.
        /// </summary>
        private static readonly int _walkBoolAnim = Animator.StringToHash("Walk");
        private static readonly int _withMareAnim = Animator.StringToHash("WithMare");
        private static readonly int _hittingAnim = Animator.StringToHash("Hitting");

        [SerializeField] private float _speed = 3.5f;
        [SerializeField] private EnemyData _enemyData;
        [SerializeField] private Transform _marePos;
        [SerializeField] private SpriteRenderer _hammer;
        private NavMeshAgent _agent;

        private Animator _animator;
        /// <summary>
        /// Last target position; Flip uses its x to choose facing.
        /// </summary>
        private Vector3 _gotoPosition;
        private int _health = 100;
        private float _initialScaleX;
        private float _startSpeed;

        /// <summary>
        /// Writes through to the NavMeshAgent, so it can only be set after Start has fetched the
        /// agent.
        /// </summary>
        public float Speed
        {
            get => _speed;
            set
            {
                _speed = value;
                _agent.speed = _speed;
            }
        }

        /// <summary>
        /// The setter calls HealthChanged, whose body is empty here, so setting Health only stores
        /// the value.
        /// </summary>
        public int Health
        {
            get => _health;
            set
            {
                _health = value;
                HealthChanged();
            }
        }

        public EnemyData EnemyData
        {
            get => _enemyData;
            private set => _enemyData = value;
        }

        public Action OnHealthChanged { get; set; }
        public bool IsMoving { get; private set; }
        public bool IsBusy { get; private set; }
        public bool IsWithMare { get; private set; }
        public Unit MareInHands { get; private set; }

        /// <summary>
        /// Records the starting x scale and speed so Flip and the day retreat work from the
        /// original values.
        /// </summary>
        private void Start()
        {
            _animator = GetComponent<Animator>();
            _agent = GetComponent<NavMeshAgent>();
            _initialScaleX = transform.localScale.x;
            _startSpeed = _speed;
        }

        private void Update()
        {
            Flip();

            if (DayNightCycle.WorldTime == WorldTime.Day)
            {
                // Releasing the unit: unparent it, reactivate it, clear its caught flag, reset its
                // rotation and call its MoveTo with Vector2.zero.
                if (IsWithMare)
                {
                    IsWithMare = false;
                    MareInHands.transform.SetParent(null);
                    MareInHands.SetUnitActive(true);
                    MareInHands.IsCaught = false;
                    MareInHands.transform.rotation = Quaternion.identity;
                    MareInHands.MoveTo(Vector2.zero);
                }

                // Runs every daytime frame, so the destination and the quadrupled speed are
                // reapplied each frame; SpawnPoints needs at least two entries. With a starting
                // speed of 3.5 the retreat speed is 14.
                Transform[] spawnPoints = EnemySpawner.Instance.SpawnPoints;
                _agent.SetDestination(spawnPoints[1].position);
                _gotoPosition = spawnPoints[1].position;
                _animator.speed = 4;
                _animator.SetBool(_withMareAnim, false);
                _animator.SetBool(_hittingAnim, false);
                _animator.SetBool(_walkBoolAnim, true);
                Speed = _startSpeed * 4;
                // Coming within 0.2 units of the spawn point removes the enemy.
                if (Vector2.Distance(transform.position, _gotoPosition) < 0.2f)
                    Destroy(gameObject);

                // Returning here skips chasing and hitting for the whole day.
                return;
            }

            // A carrying enemy does not hit, so the hammer and hitting animation are switched off.
            if (IsWithMare)
            {
                _animator.SetBool(_hittingAnim, false);
                _hammer.enabled = false;
            }

            // Accumulates seconds since the last landed hit; CheckCollide compares this to
            // EnemyData.HitCooldown.
            _hitCooldownTime += Time.deltaTime;

            Move();
            CheckCollide();
        }

        /// <summary>
        /// If destroyed while carrying, the unit is detached, its rotation reset, reactivated and
        /// marked not caught.
        /// </summary>
        private void OnDestroy()
        {
            if (IsWithMare)
            {
                MareInHands.transform.parent = null;
                MareInHands.transform.rotation = Quaternion.identity;
                MareInHands.SetUnitActive(true);
                MareInHands.IsCaught = false;
                MareInHands = null;
                IsWithMare = false;
            }
        }

        /// <summary>
        /// Seconds since the last block hit; it starts at zero, so the first hit waits a full
        /// cooldown.
        /// </summary>
        private float _hitCooldownTime;

        private void CheckCollide()
        {
            if (IsWithMare) return;
            // A circle cast with zero direction acts as an overlap test of radius 1 around the
            // enemy.
            RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, 1f, Vector2.zero);
            foreach (RaycastHit2D hit in hits)
            {
                if (hit.collider != null)
                {
                    // Grabbing an uncaught unit disables it, parents it to the carry point at zero
                    // offset, marks it caught and ends the scan, so only one unit is taken and no
                    // block is hit that frame.
                    if (hit.collider.gameObject.TryGetComponent<Unit>(out Unit unit) && !unit.IsCaught)
                    {
                        unit.SetUnitActive(false);

                        IsWithMare = true;
                        MareInHands = unit;

                        unit.transform.SetParent(_marePos);
                        unit.transform.localPosition = Vector2.zero;
                        unit.IsCaught = true;
                        return;
                    }

                    if (hit.collider is TilemapCollider2D)
                    {
                        // Damage lands at most once per cooldown: with Damage 25 and HitCooldown
                        // 1, an enemy takes 25 health off a block each second, and the hitting
                        // animation still shows between hits.
                        if (_hitCooldownTime >= EnemyData.HitCooldown)
                        {
                            // The block is looked up at the cast's hit point; null means no block
                            // there, so there is no damage and no cooldown reset.
                            WorldBlock block = WorldBlocks.GetBlock(hit.point);
                            if (block != null)
                            {
                                block.Health -= EnemyData.Damage;
                                _hitCooldownTime = 0;
                            }
                        }

                        _animator.SetBool(_hittingAnim, true);
                        _hammer.enabled = true;
                        return;
                    }
                    else
                    {
                        // Any other collider turns the hammer off, but a later tilemap hit in the
                        // same scan turns it back on; with no hits at all the hammer keeps its
                        // previous state.
                        _animator.SetBool(_hittingAnim, false);
                        _hammer.enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Two movement modes: chasing moves the transform directly at a fixed 3.5 units per
        /// second, independent of Speed, while carrying hands navigation to the NavMeshAgent.
        /// </summary>
        private void Move()
        {
            if (!IsWithMare)
            {
                Unit closestUnit = GetClosestUnit();
                if (closestUnit == null)
                {
                    // With no free unit the enemy stands still and returns before the animator
                    // bools are updated.
                    IsMoving = false;
                    return;
                }
                else
                {
                    transform.position =
                        Vector2.MoveTowards(transform.position, closestUnit.transform.position, 3.5f * Time.deltaTime);
                    _gotoPosition = closestUnit.transform.position;
                    IsMoving = true;
                }
            }
            else
            {
                Transform[] spawnPoints = EnemySpawner.Instance.SpawnPoints;
                _agent.SetDestination(spawnPoints[1].position);
                _gotoPosition = spawnPoints[1].position;
                // Sets _speed to half the starting speed, so 3.5 becomes 1.75.
                _speed = _startSpeed / 2f;
                // Reaching the spawn point destroys the enemy and the carried unit together.
                if (Vector2.Distance(transform.position, _gotoPosition) < 0.2f)
                {
                    Destroy(gameObject);
                    Destroy(MareInHands.gameObject);
                }
            }

            _animator.SetBool(_walkBoolAnim, IsMoving);
            _animator.SetBool(_withMareAnim, IsWithMare);
        }

        private void Flip()
        {
            // Movement is read from an agent speed above 0.1 units per second (0.01 squared); Move
            // may overwrite this later in the frame.
            IsMoving = _agent.velocity.sqrMagnitude > .01f;

            if (!IsBusy)
            {
                // A target to the right (difference above 0.01) sets a negative x scale, and one
                // to the left restores the original. For example, target x 5 and enemy x 3 give 2,
                // so the scale becomes -_initialScaleX. Within ±0.01 the facing is kept.
                float dirSign = _gotoPosition.x - transform.position.x;

                Vector3 localScale = transform.localScale;
                if (dirSign > .01f)

                    transform.localScale =
                        new Vector3(-_initialScaleX, localScale.y, localScale.z);
                else if (dirSign < -.01f)
                    transform.localScale =
                        new Vector3(_initialScaleX, localScale.y, localScale.z);
            }
        }

        public void HealthChanged()
        {
        }


        /// <summary>
        /// Sorts every unit by distance and returns the nearest one not already caught, or null
        /// when none qualify.
        /// </summary>
        private Unit GetClosestUnit()
        {
            return UnitManager
                .GetUnits()
                .OrderBy(unit => Vector2.Distance(transform.position, unit.transform.position))
                .FirstOrDefault(unit => !unit.IsCaught);
        }
    }
}
