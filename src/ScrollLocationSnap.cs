/*
 * Snaps the vertical location list so one button rests on a pointer line at half the viewport
 * height, and passes its id to MenuManager.btnLocationSelectOnClickEvent when the resting button
 * changes. Start caches the offset and the buttons. Update stays idle during a drag, and otherwise
 * eases the content toward a setScroll target or else toward the nearest button.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ScrollLocationSnap : MonoBehaviour
{

    public GameObject GOMenuManager;

    private MenuManager MM;

    private float pos_Pointer;

    private List<Transform> list_btns;

    private bool is_dragging, is_must_calc, is_AutoScroll;
    private float target_pos;
    private Transform last_tr_select;


    void Awake()
    {
        MM = GOMenuManager.GetComponent<MenuManager>();
        list_btns = new List<Transform>();
    }

    void Start()
    {
        // For example, a 600-high viewport gives pos_Pointer 300.
        pos_Pointer = ((RectTransform)MM.trLocationsSelectContent.parent).rect.height / 2;
        refreshBtns();
        is_dragging = false;
        is_must_calc = true;
        is_AutoScroll = false;
    }

    public void refreshBtns()
    {
        if (list_btns != null)
        {
            list_btns.Clear();
            // Every location button is a candidate; refreshBtns must run again after
            // MenuManager.listLocationBtns changes.
            foreach (Transform btn in MM.listLocationBtns.Values)
            {
                list_btns.Add(btn);
            }
        }
    }
    void Update()
    {
        if (!is_dragging)
        {
            if (is_AutoScroll)
            {
                LerpToBtn(target_pos);
            }
            else
            {
                if (is_must_calc)
                {
                    float near = 10000;
                    float cur_position = MM.trLocationsSelectContent.localPosition.y;
                    Transform target_btn = null;
                    foreach (Transform btn in list_btns)
                    {
                        // For example, pointer 300, button y -900 and content y 550 give |300 -
                        // 900 + 550| = 50. The 10000 starting value is the farthest gap that can
                        // win.
                        float temp = Mathf.Abs(pos_Pointer + (btn.localPosition.y + cur_position));
                        if (near > temp)
                        {
                            near = temp;
                            target_btn = btn;
                        }
                    }



                    if (target_btn != null)
                    {
                        // Content y that closes the gap: -(300 - 900) = 600.
                        target_pos = -(pos_Pointer + target_btn.localPosition.y);
                        LerpToBtn(target_pos);
                        if (last_tr_select != target_btn)
                        {
                            last_tr_select = target_btn;
                            // A name with exactly one underscore yields the id after it; other
                            // names are snapped to but not reported.
                            string[] name_btn = target_btn.name.Split('_');
                            if (name_btn.Length == 2)
                            {
                                MM.btnLocationSelectOnClickEvent(name_btn[1]);
                            }
                        }



                    }
                }
            }
        }
    }
    /// <summary>
    /// Eases by deltaTime×2.5 of the gap each frame, roughly 4% at 60 fps.
    /// </summary>
    void LerpToBtn(float position)
    {
        Vector3 cur_pos = MM.trLocationsSelectContent.localPosition;
        MM.trLocationsSelectContent.localPosition = new Vector3(cur_pos.x,
            Mathf.Lerp(cur_pos.y, position, Time.deltaTime * 2.5f), cur_pos.z);
    }
    public void StartDrag()
    {
        is_dragging = true;
    }
    public void EndDrag()
    {
        is_dragging = false;
        is_must_calc = true;
        is_AutoScroll = false;
    }
    /// <summary>
    /// Auto-scroll starts only when id differs from the last pick or nothing is picked yet. It
    /// lasts until EndDrag, and an unknown id throws KeyNotFoundException.
    /// </summary>
    public void setScroll(string id)
    {
        bool change = false;
        if (last_tr_select == null)
        {
            change = true;
        }
        else
        {
            string[] name_btn = last_tr_select.name.Split('_');
            if (name_btn.Length == 2 && id != name_btn[1])
            {
                change = true;
            }
        }

        if (change)
        {
            Transform target_btn = MM.listLocationBtns[id];
            is_AutoScroll = true;
            last_tr_select = target_btn;
            target_pos = -(pos_Pointer + target_btn.localPosition.y);
        }
    }
}
