using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The on-screen attack and skill buttons; registers itself as the input manager's buttons.
/// </summary>
public class VirtualButtons : MonoBehaviour
{
    public event Action OnAttackButtonClicked;
    public event Action<int> OnSkillButtonClicked;

    [SerializeField] private Button _attackButton;
    [SerializeField] private Button[] _skillButtons;

    private void Awake()
    {
        Manager.Input.Buttons = this;
        _attackButton.onClick.AddListener(() => OnAttackButtonClicked?.Invoke());
        for (int i = 0; i < _skillButtons.Length; i++)
        {
            int index = i;
            _skillButtons[i].onClick.AddListener(() => OnSkillButtonClicked?.Invoke(index));
        }
    }
}
