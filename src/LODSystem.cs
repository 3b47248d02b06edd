/*
 * Switches the object's level of detail by its distance to the main camera. Start hides every
 * range and shows the first one. Each FixedUpdate shows the first range whose distance is greater
 * than the camera distance, hides the one shown before, and hides the active range when the camera
 * is beyond every range.
 */
using UnityEngine;

public class LodSystem : MonoBehaviour
{
    public LODRange[] ranges;

    private LODRange activeRange;

    void Start()
    {
        foreach (LODRange range in ranges)
        {
            SetState(range, false);
        }

        if (ranges.Length > 0)
        {
            activeRange = ranges[0];
            SetState(activeRange, true);
        }
    }

    void SetState(LODRange range, bool isVisible)
    {
        foreach (Renderer renderer in range.rendererItems)
        {
            if (renderer != null)
                renderer.enabled = isVisible;
        }

        foreach (GameObject gameObject in range.gameObjectItems)
        {
            if (gameObject != null)
                gameObject.SetActive(isVisible);
        }

        // The flag lets FixedUpdate skip the swap when the matching range is already shown.
        range.visible = isVisible;
    }

    void FixedUpdate()
    {
        float dist = Vector3.Distance(Camera.main.transform.position, transform.position);
        bool outOfRange = true;
        foreach (LODRange range in ranges)
        {
            // Ranges are tested in array order and the first match wins, so they must be sorted by
            // increasing distance; with distances 20 and 50 and the camera 30 units away, the
            // second range is shown.
            if (dist < range.distance)
            {
                if (!range.visible)
                {
                    SetState(activeRange, false);
                    activeRange = range;
                    SetState(activeRange, true);
                }
                outOfRange = false;
                break;
            }
        }

        if (outOfRange && activeRange != null && activeRange.visible)
        {
            SetState(activeRange, false);
        }
    }
}
