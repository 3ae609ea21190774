/*
 * Keeps a vertical list of booster buttons snapped to a fixed pointer line and reports the button
 * that lands there to MenuManager.selectBooster. Start caches the pointer offset and the button
 * list. While no drag is active, Update eases the content toward a target set by setScroll, or
 * otherwise toward the button nearest the pointer, and EndDrag returns from auto-scroll to
 * nearest-button snapping.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ScrollBoosterSnap : MonoBehaviour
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
        // Half the viewport height, for example 200 for a 400-high viewport.
        pos_Pointer = ((RectTransform)MM.trBoosterSelectContent.parent).rect.height / 2;
        refreshBtns();
        is_dragging = false;
        is_must_calc = true;
        is_AutoScroll = false;
    }

    /// <summary>
    /// Copies MenuManager's buttons; it has to run again after that dictionary changes.
    /// </summary>
    public void refreshBtns()
    {
        if (list_btns != null)
        {
            list_btns.Clear();
            foreach (Transform btn in MM.listBoosterBtns.Values)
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
                    float cur_position = MM.trBoosterSelectContent.localPosition.y;
                    Transform target_btn = null;
                    foreach (Transform btn in list_btns)
                    {
                        // Gap between the pointer and the button at the current scroll. For
                        // example, pointer 200, button y -500 and content y 250 give |200 - 500 +
                        // 250| = 50. Buttons farther than the 10000 starting bound are never
                        // picked.
                        float temp = Mathf.Abs(pos_Pointer + (btn.localPosition.y + cur_position));
                        if (near > temp)
                        {
                            near = temp;
                            target_btn = btn;
                        }
                    }

                    if (target_btn != null)
                    {
                        // Content y that closes that gap: -(200 - 500) = 300.
                        target_pos = -(pos_Pointer + target_btn.localPosition.y);
                        LerpToBtn(target_pos);
                        if(last_tr_select != target_btn)
                        {
                            last_tr_select = target_btn;
                            // Only a name with one underscore is reported, with its second part as
                            // the id; the report goes out once per change of nearest button.
                            string[] name_btn = target_btn.name.Split('_');
                            if (name_btn.Length == 2)
                            {
                                MM.selectBooster(name_btn[1],true);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Moves deltaTime×2.5 of the remaining gap each frame, about 4% at 60 fps, so the content
    /// eases in and never lands exactly.
    /// </summary>
    void LerpToBtn(float position)
    {
        Vector3 cur_pos = MM.trBoosterSelectContent.localPosition;
        MM.trBoosterSelectContent.localPosition = new Vector3(cur_pos.x,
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
    /// Starts auto-scroll to button id unless it is already the last pick, and records it so Update
    /// will not report it again. An unknown id throws KeyNotFoundException.
    /// </summary>
    public void setScroll(string id)
    {
        bool change = false;
        if(last_tr_select == null)
        {
            change = true;
        }
        else
        {
            string[] name_btn = last_tr_select.name.Split('_');
            if(name_btn.Length == 2 && id!= name_btn[1])
            {
                change = true;
            }
        }

        if (change)
        {
            Transform target_btn = MM.listBoosterBtns[id];
            is_AutoScroll = true;
            last_tr_select = target_btn;
            target_pos = -(pos_Pointer + target_btn.localPosition.y);
        }
    }
}
