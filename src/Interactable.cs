/// <summary>
/// Contract for objects with an on/off flag and an action run by OnInteract.
/// </summary>
public interface Interactable
{
    bool IsActive { get; set; }

    void OnInteract();
}
