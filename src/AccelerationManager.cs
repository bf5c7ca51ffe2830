using UnityEngine;
using System.Collections;

public class AccelerationManager : MonoBehaviour
{
    /// <summary>
    /// Only these two orientations are used to rotate input; the first is the fallback before any
    /// is seen.
    /// </summary>
    private static ArrayList available = new ArrayList { DeviceOrientation.LandscapeLeft, DeviceOrientation.LandscapeRight };
    private static Vector3 vector = Vector3.zero;
    private static DeviceOrientation lastOrientation = 0;

    public static void  AccelerationUpdate()
    {
        vector = Input.acceleration;
        // для отслеживания ориентации устройства вне рантайма с ограничением на поворот - используем последние значения
        if (lastOrientation == 0)
        {
            // lastOrientation is 0 only until the first call, so this seeds it with LandscapeLeft.
            lastOrientation = (DeviceOrientation)available[0];
        }
    }

    /// <summary>
    /// Returns a unit direction in screen terms, a scaled vector when face up, or (0,-1) when there
    /// is no tilt.
    /// </summary>
    public static Vector2 getAcceleration()
    {
        AccelerationUpdate();
        Vector2 accel = Vector2.zero;
        // коригируем значения акселерометра с учетом ориентации
        Vector2 vector2d = new Vector2(vector.x, vector.y).normalized; //получим двухмерный вектор, нормученный
        DeviceOrientation current = Input.deviceOrientation;

        //в зависимости от текущей ориентации в перечне допустимых - обрабатываем и запоминаем
        //если же текущей нет в перечне доступных (мы повернули в другую сторону), то берем последнюю доступную0
        if (!available.Contains(current))
        {
            // Face up shrinks the tilt to a fifth, so input is weaker with the device lying flat.
            if (current == DeviceOrientation.FaceUp)
            {
                vector2d = 0.2f * vector2d;
            }
            // Any other orientation, such as portrait or unknown, reuses the last landscape one.
            current = lastOrientation;

        }
        //запоминаем последнюю известную ориентацию
        lastOrientation = current;
        //если вектор ненулевой, расчитываем нормализованный повернутый вектор для учета ориентации экрана
        if (vector2d.magnitude > 0)
        {
            switch (current)
            {
                // зеркальные относительно оси х значения для ландшафтных ориентаций
                case DeviceOrientation.LandscapeLeft: accel.x = -vector2d.y; accel.y = vector2d.x; break;

                // The two landscape cases are 90-degree rotations in opposite directions: (x,y)
                // becomes (y,-x) here and (-y,x) for LandscapeLeft.
                case DeviceOrientation.LandscapeRight: accel.x = vector2d.y; accel.y = -vector2d.x; break;

                default: accel = vector2d; break;

            }
        }
        else accel = new Vector3(0, -1, 0);
        return accel;
    }

}
