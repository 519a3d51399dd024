using UnityEngine;

public class LocalNotificationManager
{
    /// <summary>
    /// In seconds: 86400 for one day, 604800 for seven days and 2592000 for thirty days.
    /// </summary>
    const int _1Day = 60 * 60 * 24;
    const int _7Days = _1Day * 7;
    const int _30Days = _1Day * 30;

    static bool __enable = false;


    /// <summary>
    /// 저장된 설정 로드
    /// </summary>
    public static void  Sync() {
        // A missing setting reads as 1, so reminders stay on until the player turns them off.
        if(PlayerPrefs.GetInt("notification", 1) > 0 ) {
            __enable = true;
        } else {
            __enable = false;
        }
    }

    public static void ToggleSetting(bool value) {
        // Changes only the in-memory flag; nothing is written to PlayerPrefs here.
        __enable = value;
    }

    public static void EnableNotification() {

        // IDs 1, 7 and 30 must match the ones cancelled in DisableNotification.
        if (__enable) {
            //Send a notification that will be displayed in 24 hours.
            LocalNotification.SendNotification(1, _1Day, Application.productName, GameValue.notificationMessage, new Color32(0x00, 0x00, 0x00, 255), true, true, true, "", LocalNotification.NotificationExecuteMode.Inexact);
            //Send another notification that will be show in 7 days.
            LocalNotification.SendNotification(7, _7Days, Application.productName, GameValue.notificationMessage, new Color32(0x00, 0x00, 0x00, 255), true, true, true, "", LocalNotification.NotificationExecuteMode.Inexact);
            //Send a repeated notification that will first show in 30 days and repeat in every 30 days.
            LocalNotification.SendRepeatingNotification(30, _30Days, _30Days, Application.productName, GameValue.notificationMessage, new Color32(0x00, 0x00, 0x00, 255), true, true, true, "");
        }
    }

    /// <summary>
    /// 응용프로그램에서 복귀하는 경우 등록된 알림을 해지
    /// </summary>
    public static void DisableNotification() {
        // Cancels no matter what __enable is, so reminders set before the setting was turned off
        // are still removed.
        LocalNotification.CancelNotification(1);
        LocalNotification.CancelNotification(7);
        LocalNotification.CancelNotification(30);
    }
}
