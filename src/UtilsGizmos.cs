using UnityEngine;

/// <summary>
/// Класс Ultils для рисования Gizmos
/// </summary>
public static class UtilsGizmos {

    /// <summary>
    /// Нарисовать линию и на её конце метку, нужно для отображения полётов/траеторий объектов
    /// </summary>
    public static void DrawLineArrowYZ(Vector3 from, Vector3 to, float arrowLength, float arrowAngle) {
        to -= from;
        DrawRayArrowYZ( from, to, arrowLength, arrowAngle );
    }
    
    /// <summary>
    /// Нарисовать луч и на его конце метку, нужно для отображения прогнозов коллизий
    /// </summary>
    public static void DrawRayArrowYZ(Vector3 pos, Vector3 direction, float arrowLength, float arrowAngle) {
        if (direction.sqrMagnitude > 0.005f) {
            Vector3 firstArrowVector = Quaternion.LookRotation(direction) * Quaternion.Euler(0, 180f + arrowAngle,0) * Vector3.forward;
            Vector3 secondArrowVector = Quaternion.LookRotation(direction) * Quaternion.Euler(0, 180f - arrowAngle, 0) * Vector3.forward;

            Gizmos.DrawRay(pos, direction);
            Gizmos.DrawRay(pos + direction * 0.5f, firstArrowVector * arrowLength);
            Gizmos.DrawRay(pos + direction * 0.5f, secondArrowVector * arrowLength);
        }
    }
}
