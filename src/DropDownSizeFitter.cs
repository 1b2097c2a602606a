/*
 * After layout each frame, sets this object's height to the height of its ScrollRect content,
 * capped at MaxSize, and keeps its width.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropDownSizeFitter : MonoBehaviour
{
    public float MaxSize = 350;

    public ScrollRect ScrollView
    {
        get
        {
            return GetComponent<ScrollRect>();
        }
    }

    private void LateUpdate()
    {

        Vector2 newSize = GetComponent<RectTransform>().sizeDelta;

        newSize.y = ScrollView.content.sizeDelta.y;

        // For example, content 500 tall with MaxSize 350 gives 350, while content 120 tall gives
        // 120.
        if (newSize.y > this.MaxSize)
            newSize.y = this.MaxSize;

        GetComponent<RectTransform>().sizeDelta = newSize;

    }
}
