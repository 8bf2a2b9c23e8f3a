using TMPro;
using UnityEngine;

/// <summary>
/// A button of the options menu that shows the key of one binding and rebinds it when clicked.
/// </summary>
public class RebindButton : MonoBehaviour
{
    public enum InputBindings { None, Movement, Jump, Sprint, PrimaryAction, SecondaryAction, PrimaryInteract, SecondaryInteract, ScrollAction }

    public InputBindings binding;
    public MenuController menuController;
    public TextMeshProUGUI label;

    void Start()
    {
        label.text = menuController.GetInputKeybind(binding);
    }

    /// <summary>
    /// Shows the new key, or the current one again when the rebind is cancelled.
    /// </summary>
    public void OnClick()
    {
        menuController.RemapInput(binding, key => label.text = key ?? menuController.GetInputKeybind(binding));
    }
}
