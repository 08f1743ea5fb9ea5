/*
 * Sets per-layer culling distances on this object's camera at start; layers left at 0 fall back to
 * the camera's far clip plane.
 */
using UnityEngine;

public class cameraLayerClippings : MonoBehaviour
{
    // коины
    public float coinsClipping;
    // собираемое
    public float collectClipping;
    // помеха
    public float objectsClipping;
    // машины
    public float carsClipping;
    // тени
    public float shadowsClipping;
    // улица
    public float streetObjClipping;

    // без клиппинга
    public float noClipping;


    private void Start()
    {
        // задаем установки для камеры
        float[] distances = new float[32];
        // Five of the array's 32 entries, one per Unity layer, get a distance here.
        distances[12] = coinsClipping;
        distances[9] = collectClipping;
        distances[11] = shadowsClipping;
        distances[21] = streetObjClipping;
        distances[23] = noClipping;
        camera.layerCullDistances = distances;
    }
}
