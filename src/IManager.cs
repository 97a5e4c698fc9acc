/*
 * All three lifecycle hooks have empty default bodies, so a manager implements only those it
 * needs.
 */
using UnityEngine;

interface IManager
{
    void Init() { }
    void OnUpdate() { }
    void Clear() { }
}
