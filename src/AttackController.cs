/*
 * Switches the weapon's collider on when an attack begins and off when any collider leaves its
 * trigger volume. Awake finds the collider on this object and the PlayerController above it, and
 * EnableCollider clears _hitTargets at the start of each swing.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackController : MonoBehaviour
{
    private PlayerController _playerController;
    private Collider _weapon;
    private List<Collider> _hitTargets = new List<Collider>();

    private void Awake()
    {
        _weapon = GetComponent<Collider>();
        _playerController = GetComponentInParent<PlayerController>();

        if (_weapon == null)
        {
            Debug.LogError("Weapon Collider not found!");
            return;
        }

        // Marking the collider as a trigger makes it report overlaps through trigger callbacks
        // instead of pushing bodies.
        _weapon.isTrigger = true;
    }

    private void Start()
    {

    }

    private void DisableCollider()
    {

    }

    public void EnableCollider()
    {
        if (_weapon != null)
        {
            _weapon.enabled = true;
            _hitTargets.Clear(); // 공격 시작 시 이전 히트 기록 초기화
        }

        if (_playerController == null)
        {
            Debug.LogError("PlayerController not found in parent!");
            return;
        }

        Debug.Log($"{_playerController.Status.AtkSpeed}");
    }

    /// <summary>
    /// Any collider that leaves the trigger switches the weapon off until EnableCollider runs
    /// again.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (_weapon != null)
        {
            _weapon.enabled = false;
        }
    }
}
