/*
 * Pages the bonus map. The children of content are the pages, side by side; the one nearest the
 * centre is closestCenterPanelID. MoveTo glides the content until that page sits in the centre.
 * Whenever another page becomes the nearest, the bonus map is told through ContentPageChanged.
 */
using UnityEngine;

public class HorizontalScrollSnap : MonoBehaviour
{
    public RectTransform content;
    public BonusLevelSelection bonusLevelSelection;
    public float snapSpeed = 10f;

    public int closestCenterPanelID { get; private set; }

    private int targetPanelID = -1;

    void Start()
    {
        closestCenterPanelID = GetClosestCenterPanelID();
    }

    void Update()
    {
        if (content.childCount == 0)
        {
            return;
        }

        if (targetPanelID != -1)
        {
            Vector3 position = content.localPosition;
            float targetX = -content.GetChild(targetPanelID).localPosition.x;
            position.x = Mathf.Lerp(position.x, targetX, snapSpeed * Time.deltaTime);
            if (Mathf.Abs(position.x - targetX) < 1f)
            {
                position.x = targetX;
                targetPanelID = -1;
            }
            content.localPosition = position;
        }

        int closestID = GetClosestCenterPanelID();
        if (closestID != closestCenterPanelID)
        {
            closestCenterPanelID = closestID;
            if (bonusLevelSelection != null)
            {
                bonusLevelSelection.ContentPageChanged(closestID);
            }
        }
    }

    public void MoveTo(int panelID)
    {
        targetPanelID = Mathf.Clamp(panelID, 0, content.childCount - 1);
    }

    private int GetClosestCenterPanelID()
    {
        int closestID = 0;
        for (int i = 1; i < content.childCount; i++)
        {
            if (Mathf.Abs(content.localPosition.x + content.GetChild(i).localPosition.x) < Mathf.Abs(content.localPosition.x + content.GetChild(closestID).localPosition.x))
            {
                closestID = i;
            }
        }
        return closestID;
    }
}
