// Stand-in for the AndroidRuntimePermissions plug-in, the device's permission dialog: each request
// is answered through the callback with the answer the host set for that permission (GRANTED
// unless the host says otherwise).
using System.Collections.Generic;
using UnityEngine;

public static class AndroidRuntimePermissions
{
    public enum AndroidPermissionId { RECORD_AUDIO, WRITE_EXTERNAL_STORAGE, CAMERA }
    public enum AndroidPermissionResultId { UNKNOWN, GRANTED, ALREADY_RESOLVED, NEVER_ASK, DENIED }

    public class PermissionRequestResultData
    {
        public AndroidPermissionId m_permissionId;
        public AndroidPermissionResultId m_permissionResultId;
    }

    public delegate void PermissionRequestCallback(PermissionRequestResultData result);
    public static PermissionRequestCallback s_permissionRequestCallback;

    /// <summary>The device's answers (the host's `answer PERMISSION RESULT`).</summary>
    public static readonly Dictionary<AndroidPermissionId, AndroidPermissionResultId> s_answers = new Dictionary<AndroidPermissionId, AndroidPermissionResultId>();

    public static void RequestPermission(AndroidPermissionId permission)
    {
        AndroidPermissionResultId answer;
        if (!s_answers.TryGetValue(permission, out answer)) answer = AndroidPermissionResultId.GRANTED;
        Debug.Log("permission: " + permission + " " + answer);
        if (s_permissionRequestCallback != null)
            s_permissionRequestCallback(new PermissionRequestResultData { m_permissionId = permission, m_permissionResultId = answer });
    }
}
