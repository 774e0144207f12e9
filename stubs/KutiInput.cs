// Stands in for the cabinet's buttons (a device that isn't on these machines): it holds what the host says is held for the coming frame.
using System.Collections.Generic;

public static class KutiInput
{
    static HashSet<EKutiButton> held = new HashSet<EKutiButton>(), before = new HashSet<EKutiButton>();

    // The host calls this once before each frame with the buttons held in it.
    public static void SetHeld(IEnumerable<EKutiButton> buttons)
    {
        before = held;
        held = new HashSet<EKutiButton>(buttons);
    }

    public static bool GetKutiButton(EKutiButton button) { return held.Contains(button); }

    public static bool GetKutiButtonDown(EKutiButton button) { return held.Contains(button) && !before.Contains(button); }
}
