using UnityEngine;

/// <summary>
/// RUtils - utils for mobile, need for scaling of the interface relative to a screen height of 1200px
/// </summary>
public class RUtils {

    /// <summary>
    /// Метод конвертирует число float в строку что лежим в формате времени
    /// </summary>
    static public string FloatToTime (float value) {
        int count = (int) (value * 100f);

        int min = count/6000;
        int sec = count%6000/100;
        int ms = count%100;
        return string.Format("{0:00}:{1:00}:{2:00}", min, sec, ms);
    }

    /// <summary>
    /// Метод возвращает вычисленный масштаб
    /// </summary>
    /// <returns>The scale.</returns>
    static public float GetScale() {
        return Screen.height / GlobalSettings.SCREEN_OPTIMAL_HEIGHT;
    }

    /// <summary>
    /// Обвоздит прямоугольник в масштаб
    /// </summary>
    static public Rect ScaleRectangle(Rect someRect)
    {
        var scale = GetScale();

        var newX = scale * someRect.x;
        var newY = scale * someRect.y;
        var neweW = scale * someRect.width;
        var newH = scale * someRect.height;
    
        return new Rect(newX, newY, neweW, newH);
    }
}
