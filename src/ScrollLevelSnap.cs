/*
 * Snaps the horizontal level list of the current line so the nearest interactable button settles
 * under a pointer at half the viewport width, and passes that level number to
 * MenuManager.setSelectLevel. Init must run before snapping, because it caches the content
 * transform, the pointer offset and the buttons. Update then eases toward either a setScroll
 * target or the nearest button whenever no drag is active. is_init_select keeps the first pick
 * after Start or refreshSelect from being reported.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ScrollLevelSnap : MonoBehaviour
{
    public GameObject goGameController;
    private GameController gc;

    public GameObject GOMenuManager;
    private MenuManager MM;

    private float pos_Pointer;

    private List<Transform> list_btns;
    private Transform trLevelContant;
    /// <summary>
    /// While is_init_select is true, a newly picked button is only scrolled to. Start and
    /// refreshSelect set it; StartDrag and the first pick clear it.
    /// </summary>
    private bool is_dragging, is_must_calc, is_AutoScroll, is_init_select;
    private float target_pos;
    private Transform last_tr_select;


    void Awake()
    {
        // Init can run before Awake; whichever comes first sets up the references, and the gc
        // check stops a second setup.
        if (gc == null)
        {
            InitAwake();
        }
    }
    void InitAwake()
    {
        gc = goGameController.GetComponent<GameController>();
        MM = GOMenuManager.GetComponent<MenuManager>();
        list_btns = new List<Transform>();
    }
    void Start()
    {
        is_dragging = false;
        is_must_calc = true;
        is_AutoScroll = false;
        is_init_select = true;
    }
    public void Init()
    {
        if (gc == null)
        {
            InitAwake();
        }

        trLevelContant = MM.trLevelContent;

        // Half the viewport width, for example 400 for an 800-wide viewport.
        pos_Pointer = ((RectTransform)trLevelContant.parent).rect.width / 2;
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
            foreach (Transform btn in gc.curLineGame.listLevelsBtns.Values)
            {
                // Non-interactable buttons are left out, so the snap never stops on one.
                if (btn.GetComponent<Button>().interactable)
                {
                    list_btns.Add(btn);
                }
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
                    // trLevelContant is set only by Init, so Init has to run before this step.
                    float cur_position = trLevelContant.localPosition.x;
                    Transform target_btn = null;
                    foreach (Transform btn in list_btns)
                    {
                        // For example, pointer 400, button x 1000 and content x -500 give |400 -
                        // 500| = 100.
                        float temp = Mathf.Abs(pos_Pointer - (btn.localPosition.x + cur_position));
                        if (near > temp)
                        {
                            near = temp;
                            target_btn = btn;
                        }
                    }

                    if (target_btn != null)
                    {
                        // Content x that puts the button on the pointer: 400 - 1000 = -600.
                        target_pos = pos_Pointer - target_btn.localPosition.x;
                        LerpToBtn(target_pos);
                        if (last_tr_select != target_btn)
                        {
                            last_tr_select = target_btn;
                            if (is_init_select)
                            {
                                is_init_select = false;
                            }
                            else
                            {
                                // The third name part is the level number, so "Level_2_5" gives 5;
                                // int.Parse throws if that part is not numeric.
                                string[] name_btn = target_btn.name.Split('_');
                                if (name_btn.Length == 3)
                                {
                                    MM.setSelectLevel(int.Parse(name_btn[2]), false);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    void LerpToBtn(float position)
    {
        Vector3 cur_pos = trLevelContant.localPosition;
        trLevelContant.localPosition = new Vector3(Mathf.Lerp(cur_pos.x, position, Time.deltaTime * 2.5f),
            cur_pos.y, cur_pos.z);
    }
    public void StartDrag()
    {
        // Once the user drags, the next pick is reported, so the first-pick suppression is
        // dropped.
        is_init_select = false;
        is_dragging = true;
    }
    public void EndDrag()
    {
        is_dragging = false;
        is_must_calc = true;
        is_AutoScroll = false;
    }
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
            // The third name part is compared as the id; a last pick whose name lacks three parts
            // blocks the scroll.
            if (name_btn.Length == 3 && id != name_btn[2])
            {
                change = true;
            }
        }

        if (change)
        {

            // The key follows the Level_<line>_<id> pattern that Update parses back; a missing key
            // throws KeyNotFoundException.
            Transform target_btn = gc.curLineGame.listLevelsBtns["Level_" + gc.curLine + "_" + id];
            is_AutoScroll = true;
            last_tr_select = target_btn;
            target_pos = pos_Pointer - target_btn.localPosition.x;
        }
    }

    /// <summary>
    /// Forgets the last pick, so the next setScroll always scrolls even when the id is unchanged,
    /// and the next snap only centres.
    /// </summary>
    public void refreshSelect()
    {
        last_tr_select = null;
        is_init_select = true;
    }
}
