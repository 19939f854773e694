/*
 * Routes a pearl button's click to GameManager for its row: an interactable button removes the
 * pearl and a non-interactable one adds it back. Clicks before Start runs or on an inactive button
 * do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PearlCtrl : MonoBehaviour
{
    public int row;
    Button btn;

    void Start()
    {
        btn = GetComponent<Button>();
    }

    void Update()
    {
    }

    public void Click()
    {
        if (btn != null && btn.IsActive())
        {
            if (btn.interactable)
            {
                GameManager.instance.RemovePearlAt(row, btn);
            }
            else
            {
                GameManager.instance.AddPearlAt(row, btn);
            }
        }
    }
}
