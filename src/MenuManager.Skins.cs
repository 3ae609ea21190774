/*
 * Runs the skin and location screen of the menu. It builds one card per skin from
 * gc.ObjectsM.ObjectsSkins in ascending sort order, fills in localized names and skill texts, and
 * sets buy and change buttons from unlock conditions and money. It also handles select, buy and
 * change clicks and switching between the skins and locations tabs. The methods share
 * lastIdSelectSkin, lastIdSelectLocation and curTabSkinsLocation, plus the UI references and
 * cur_available_buy flag cached on each NorvoraObjectSkin. initSkins must run before setLangSkins
 * and the refresh methods, which use those cached references, and refreshAvailableOneSkin sets the
 * flag that the selection and buy handlers read.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;


public partial class MenuManager : MonoBehaviour {

        /// <summary>
        /// Centers the selected location in the scroll view. Items sit at negative local Y, so the
        /// content offset is -(viewHeight/2 + itemY), clamped to the range 0 to contentHeight -
        /// viewHeight. Example: view 1000 and item at -2000 give 1500. With a content height of
        /// 2200, 1500 + 1000 overflows, so the offset becomes 1200. An item at -200 gives -300,
        /// which is clamped to 0.
        /// </summary>
        public void scrollLocationToSelect() {
                float heightViewSkinsScroll = ((RectTransform)trLocationsSelectContent.parent).rect.height;
                float needYSkinSelected = gc.ObjectsM.ObjectsLocations[lastIdSelectLocation].trLocation.localPosition.y;
                float allYMenuSkins = ((RectTransform)trLocationsSelectContent).sizeDelta.y;

                float needContentSkin = - (heightViewSkinsScroll/2 + needYSkinSelected);
                if (needContentSkin < 0f) needContentSkin = 0f;
                else if ((needContentSkin + heightViewSkinsScroll) > allYMenuSkins) needContentSkin = (allYMenuSkins - heightViewSkinsScroll);

                Vector3 pos  = trLocationsSelectContent.localPosition;
                trLocationsSelectContent.localPosition = new Vector3(pos.x, needContentSkin, pos.z);

        }
        /// <summary>
        /// Clicking the already selected location does nothing, so there is no sound and no
        /// repeated selection. Otherwise the panel selection is updated first and the snap scroller
        /// is then moved to the same id.
        /// </summary>
        public void btnLocationSelectOnClickEvent(string id) {
                if (lastIdSelectLocation == id) return;
                playFXButton();
                setSelectLocation(id);
                snapScriptScrollLocation.setScroll(id);

        }
        // Скины
        public void initSkins() {
                // Saved purchase counts must be loaded into countSkill before the skill icons
                // below decide between filled and empty sprites.
                this.initSkinsSkill();

                // Card layout: the first card sits 770 below the content top and each later card
                // 400 further down. Example: the third card is placed at y = -(770 + 2*400) =
                // -1570.
                float posySkin = 400f;                

                float oneSkinPaddingY = 770f;
                float heightY = oneSkinPaddingY;

                int indexSkin = 1;

                // Starts the id-to-card lookup fresh, because it is rebuilt below.
                listSkinBtns.Clear();
                int min_sort = 10000;
                int max_sort = -10000;
                // Maps sort value to skin id. When two skins share a sort value, only the first
                // one enumerated is kept, and the other gets no card. Starting min at 10000 and
                // max at -10000 means an empty skin set makes the loop below run zero times.
                Dictionary<int, string> list_skins_sortid = new Dictionary<int, string>();
                foreach ( NorvoraObjectSkin los in gc.ObjectsM.ObjectsSkins.Values) {
                        if (!list_skins_sortid.ContainsKey(los.sort)) {
                                if (los.sort < min_sort) {
                                        min_sort = los.sort;
                                }
                                if (los.sort > max_sort) {
                                        max_sort = los.sort;
                                }
                                list_skins_sortid.Add(los.sort, los.id);
                        }
                }
                // Walks every integer from the lowest to the highest sort value and skips gaps, so
                // cards are created in ascending sort order. Example: sorts 1, 3 and 7 make the
                // loop test 1 through 7 and build cards only for 1, 3 and 7.
                for (int idSort=min_sort; idSort<=max_sort; idSort++) {

                    if (!list_skins_sortid.ContainsKey(idSort)) continue;

                    NorvoraObjectSkin los = gc.ObjectsM.ObjectsSkins[list_skins_sortid[idSort]];
                    
                    
                    // Clones the hidden template under the same parent. The template itself stays
                    // as the prototype for later clones.
                    Transform trSkin = Instantiate(templateSkin, templateSkin.parent);
                    trSkin.localPosition = new Vector3(0f, -heightY);
                    trSkin.name = "Skin_"+los.id;
                    los.trSkin = trSkin;

                    // The clone must contain children named PanelMain, TextName, Icon/Image and
                    // BtnBuy/TextValue. Transform.Find returns null for a missing name, and the
                    // chained call then throws. The found components are cached on the skin for
                    // the refresh methods.
                    Transform trPanel = trSkin.Find("PanelMain");
                    los.txtName = trPanel.Find("TextName").GetComponent<Text>();
                    los.imgIcon = trPanel.Find("Icon").Find("Image").GetComponent<Image>();
                    los.imgIcon.sprite = los.sprite_shop;
                    los.trBtnBuy = trPanel.Find("BtnBuy");
                    los.imgBtnBuy = los.trBtnBuy.GetComponent<Image>();
                    los.txtPrice = los.trBtnBuy.Find("TextValue").GetComponent<Text>();

                    los.anim = trSkin.GetComponent<Animator>();

                    Transform trPanelSkill = trPanel.Find("PanelSkill");
                    // The template has five skill slots, Skill_0 to Skill_4. Slots past
                    // arSkills.Length are hidden. Shown slots get the filled sprite for levels
                    // already bought (i < countSkill) and the empty sprite otherwise. Example: 3
                    // skills with countSkill 1 gives slot 0 filled, slots 1–2 empty and slots 3–4
                    // hidden. arImgSkills needs room for every shown index.
                    for (int i=0; i<=4; i++) {
                            if (i < los.arSkills.Length) {
                                    GameObject go_skill = trPanelSkill.Find("Skill_"+i).gameObject;
                                    go_skill.SetActive(true);
                                    los.arImgSkills[i] = go_skill.GetComponent<Image>();

                                    if (i < los.countSkill) {
                                            los.arImgSkills[i].sprite = gc.ObjectsM.spriteSkillBySkin;
                                    } else {
                                            los.arImgSkills[i].sprite = gc.ObjectsM.spriteNoSkillBySkin;
                                    }

                            } else {
                                    GameObject go_skill = trPanelSkill.Find("Skill_"+i).gameObject;
                                    go_skill.SetActive(false);
                            }
                    }
                    // The id is copied into locals that the click lambdas capture, so each card's
                    // select and buy listeners carry that card's own id.
                    string tmp_sel_id = los.id;
                    trSkin.GetComponent<Button>().onClick.AddListener(() => this.btnSkinSelectOnClickEvent(tmp_sel_id));
                    string tmp_skin_id = los.id;
                    los.trBtnBuy.GetComponent<Button>().onClick.AddListener(() => this.btnSkinBuyOnClickEvent(tmp_skin_id));

                    trSkin.gameObject.SetActive(true);

                    listSkinBtns.Add( los.id, trSkin);              

                    heightY += posySkin;
                    indexSkin++;
                }

                list_skins_sortid.Clear();
                list_skins_sortid = null;

                // Content height is 2*770 + (skinCount-1)*400, which leaves the same 770 margin
                // below the last card as above the first. Example: 5 skins give 3140, with the
                // last card at -2370. The count includes skins dropped for a duplicate sort value.
                Vector2 sizeContent0 = ((RectTransform)templateSkin.parent).sizeDelta;
                ((RectTransform)templateSkin.parent).sizeDelta = new Vector2(sizeContent0.x, oneSkinPaddingY*2 + (gc.ObjectsM.ObjectsSkins.Values.Count-1) * posySkin);

               // The snap scroller is refreshed only after all cards and the content size exist.
               snapScriptScrollSkin.refreshBtns();
        }
        /// <summary>
        /// Reads saved purchases as "id-count" strings and sets that skin's countSkill. Example:
        /// "id-2" sets countSkill to 2. Entries that do not split into exactly two parts are
        /// skipped, and int.Parse throws on a non-numeric count.
        /// </summary>
        public void initSkinsSkill() {

                string[] buy_skins = gc.PM.getBuySkins();
                for (int i=0; i<buy_skins.Length; i++) {
                    string[] tmp_b_skin = buy_skins[i].Split('-');
                    if (tmp_b_skin.Length == 2) {
                            gc.ObjectsM.ObjectsSkins[tmp_b_skin[0]].countSkill = int.Parse(tmp_b_skin[1]);
                    }
                } 

        }

        /// <summary>
        /// Fills localized, upper-cased names and descriptions from the current language table,
        /// using the keys skin_name_&lt;id&gt; and skin_desc_&lt;id&gt;. It writes txtName
        /// directly, so the cards from initSkins must already exist.
        /// </summary>
        public void setLangSkins() {
                Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
                foreach (KeyValuePair<string, NorvoraObjectSkin> kvp in gc.ObjectsM.ObjectsSkins) {
                        kvp.Value.langName = lang["skin_name_"+kvp.Value.id].ToUpper();
                        kvp.Value.txtName.text = kvp.Value.langName;

                        kvp.Value.langDescription = lang["skin_desc_"+kvp.Value.id].ToUpper();

                        // Skins whose booster_id is "0" get no skill texts, and their
                        // langDescriptionSkill fields keep their previous values.
                        if (kvp.Value.booster_id != "0") {

                             // One template per skin is filled three times, with the stats of
                             // skill levels 0, 1 and 2, so arSkills needs at least three entries.
                             // #tm# and #retm# become times rounded to whole numbers (7.6 becomes
                             // "8"), and #lvl# and #relvl# become the level values.
                             string lang_skill = lang["skin_descskill_"+kvp.Value.id];
                             NorvoraObjectSkinSkill skill = kvp.Value.arSkills[0];
                             kvp.Value.langDescriptionSkill1 = lang_skill.Replace("#tm#", ""+Mathf.RoundToInt(skill.time_booster)).Replace("#retm#", ""+Mathf.RoundToInt(skill.reload_time_booster)).Replace("#lvl#", ""+skill.level_booster).Replace("#relvl#", ""+skill.reload_level_booster).ToUpper();
                             skill = kvp.Value.arSkills[1];
                             kvp.Value.langDescriptionSkill2 = lang_skill.Replace("#tm#", ""+Mathf.RoundToInt(skill.time_booster)).Replace("#retm#", ""+Mathf.RoundToInt(skill.reload_time_booster)).Replace("#lvl#", ""+skill.level_booster).Replace("#relvl#", ""+skill.reload_level_booster).ToUpper();
                             skill = kvp.Value.arSkills[2];
                             kvp.Value.langDescriptionSkill3 = lang_skill.Replace("#tm#", ""+Mathf.RoundToInt(skill.time_booster)).Replace("#retm#", ""+Mathf.RoundToInt(skill.reload_time_booster)).Replace("#lvl#", ""+skill.level_booster).Replace("#relvl#", ""+skill.reload_level_booster).ToUpper();
                        }

                }

        }    


        /// <summary>
        /// Re-evaluates availability and button visuals for every skin with the current language,
        /// for the "free" label.
        /// </summary>
        public void refreshAvailableSkins() {
                Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
                foreach (NorvoraObjectSkin los in gc.ObjectsM.ObjectsSkins.Values) {
                        refreshAvailableOneSkin(lang, los);
                }
        }
        /// <summary>
        /// Decides cur_available_buy for one skin and updates its buy button, price text, grayscale
        /// material and skill icons.
        /// </summary>
        public void refreshAvailableOneSkin(Dictionary<string, string> lang, NorvoraObjectSkin los) {
                int highLvl = gc.getMaxAllLevels();
                bool isAvailable = false;
                int curPrice = gc.ObjectsM.getCurPriceSkin(los.id);

                // A negative current price hides the buy button and leaves the skin unavailable. A
                // price of 0 shows the localized "free" text instead of a number.
                if (curPrice >= 0) {
                       los.trBtnBuy.gameObject.SetActive(true);
                       los.txtPrice.text = curPrice > 0 ? ""+curPrice : lang["free"].ToUpper();

                       // Each unlock threshold that is 0 or below counts as no requirement.
                       // Otherwise the best level, the high score and the summed score must each
                       // reach their threshold. Example: available_level 5 with a best level of 4
                       // leaves the skin unavailable.
                       if (los.available_level <= 0 || los.available_level <= highLvl) {
                                if (los.available_HiScore <= 0 || los.available_HiScore <= gc.ScoreM.highscore) {
                                        if (los.available_SumScore <= 0 || los.available_SumScore <= gc.ScoreM.sum_score) {
                                                isAvailable = true;
                                        }
                                }
                       }



                }
                else {
                      los.trBtnBuy.gameObject.SetActive(false);
                }





                // This flag drives setSelectSkin, refreshSkins and btnSkinBuyOnClickEvent, so this
                // method must run before them after any change in money or progress.
                los.cur_available_buy = isAvailable;

                if (isAvailable) {
                        // Grays the card's buy button when the next skill level costs more than
                        // the current money. The length check runs first, so a fully bought skin
                        // never indexes past arSkills and keeps the normal material.
                        if (los.countSkill < los.arSkills.Length && los.arSkills[los.countSkill].price > gc.PM.CurMoney) {
                                los.imgBtnBuy.material = materialGrayscale;
                        } else {
                                los.imgBtnBuy.material = null;
                        }
                        
                } else {
                        los.imgBtnBuy.material = materialGrayscale;
                }

                // Re-syncs the skill icons, because a purchase may have raised countSkill since
                // the cards were built.
                for (int i=0; i<los.arImgSkills.Length; i++) {
                        Image imgSkill = los.arImgSkills[i];
                        if (i < los.countSkill) {
                               imgSkill.sprite = gc.ObjectsM.spriteSkillBySkin; 
                        } else {
                               imgSkill.sprite = gc.ObjectsM.spriteNoSkillBySkin; 
                        }
                }      
                


        }


        /// <summary>
        /// After a purchase, this refreshes only that skin and redraws the currently selected
        /// skin's panel at once, without the fade.
        /// </summary>
        public void refreshSkinAfterBuy(string id) {
                refreshAvailableOneSkin(gc.LM.langs[(int)gc.LM.currentLanguage], gc.ObjectsM.ObjectsSkins[id]);
                setSelectSkin(lastIdSelectSkin, false);
        }
        /// <summary>
        /// Reapplies the buy and change button rules from setSelectSkin for the current selection
        /// without touching the panel or animations. It does nothing when lastIdSelectSkin is not a
        /// known skin id.
        /// </summary>
        public void refreshSkins() {
                refreshAvailableSkins();

                if (gc.ObjectsM.ObjectsSkins.ContainsKey(lastIdSelectSkin)) {

                        NorvoraObjectSkin los_check = gc.ObjectsM.ObjectsSkins[lastIdSelectSkin];
                        // There are three cases. An available skin gets a clickable buy button,
                        // grayed if the next level is unaffordable. An unavailable but fully
                        // bought skin gets a normal-looking disabled button. Any other unavailable
                        // skin stays clickable but gray, so the click leads to the not-available
                        // toast.
                        if (los_check.cur_available_buy) {
                                if (los_check.countSkill < los_check.arSkills.Length) {
                                        if (los_check.arSkills[los_check.countSkill].price > gc.PM.CurMoney) {
                                                imgBtnSkinsBuy.material = materialGrayscale;
                                        } else {
                                                imgBtnSkinsBuy.material = null;
                                        }
                                } else {
                                        imgBtnSkinsBuy.material = null;
                                }
                                btnSkinsBuy.interactable = true;
                        } else if (los_check.countSkill >= los_check.arSkills.Length) {
                                imgBtnSkinsBuy.material = null;
                                btnSkinsBuy.interactable = false;
                        } else {
                                imgBtnSkinsBuy.material = materialGrayscale;
                                btnSkinsBuy.interactable = true;
                        }

                        // Equipping is allowed only for an owned skin (at least one level bought
                        // while available, or all levels bought) that is not already the active
                        // skin.
                        if ((los_check.cur_available_buy && los_check.countSkill > 0) || los_check.countSkill>=los_check.arSkills.Length) {
                            if (los_check.id != gc.PM.getActiveSkin()) {
                                    btnSkinsChange.interactable = true;
                            } else {
                                    btnSkinsChange.interactable = false;
                            }
                        } else {
                                btnSkinsChange.interactable = false;
                        }

                }
        }



        /// <summary>
        /// Fires the select trigger on the chosen card and deselect on every other card, so all
        /// animators match the selection.
        /// </summary>
        public void setAnimStateAllSkin(string id_select) {
                foreach( KeyValuePair<string, NorvoraObjectSkin> kpv in gc.ObjectsM.ObjectsSkins) {
                        if (kpv.Value.id == id_select) {
                                kpv.Value.anim.SetTrigger("trSelect" );
                        } else {
                                kpv.Value.anim.SetTrigger("trDeselect" );
                        }
                }
        }
        /// <summary>
        /// There are three call modes. The default deselects the old card, selects the new one and
        /// starts the panel fade. with_fade=false applies the panel at once, which is used after a
        /// purchase. (false, true) applies the panel at once, retriggers every card and scrolls to
        /// the selection, which is used when the skins tab opens.
        /// </summary>
        public void setSelectSkin(string id, bool with_fade=true, bool only_anim_select=false) {

                if (with_fade && !only_anim_select) {
                        // The previous card must be deselected before lastIdSelectSkin is
                        // overwritten below.
                        gc.ObjectsM.ObjectsSkins[lastIdSelectSkin].anim.SetTrigger("trDeselect" );
                }
                lastIdSelectSkin = id;

                NorvoraObjectSkin los = gc.ObjectsM.ObjectsSkins[id];

                if (los.cur_available_buy) {
                        if (los.countSkill < los.arSkills.Length) {
                                if (los.arSkills[los.countSkill].price > gc.PM.CurMoney) {
                                        imgBtnSkinsBuy.material = materialGrayscale;
                                } else {
                                        imgBtnSkinsBuy.material = null;
                                }
                        } else {
                                imgBtnSkinsBuy.material = null;
                        }
                        btnSkinsBuy.interactable = true;
                }  else if (los.countSkill >= los.arSkills.Length) {
                        imgBtnSkinsBuy.material = null;
                        btnSkinsBuy.interactable = false;
                } else {
                        imgBtnSkinsBuy.material = materialGrayscale;
                        btnSkinsBuy.interactable = true;
                }

                if ((los.cur_available_buy && los.countSkill > 0)|| los.countSkill>=los.arSkills.Length) {
                    if (los.id != gc.PM.getActiveSkin()) {
                            btnSkinsChange.interactable = true;
                    } else {
                            btnSkinsChange.interactable = false;
                    }
                } else {
                        btnSkinsChange.interactable = false;
                }

                if (with_fade) {
                       los.anim.SetTrigger("trSelect" );
                }

                // The new panel content is stored in fields. With a fade, the panel itself is not
                // updated here, only the fade state is started.
                spriteSelectSkin = los.sprite_shop;
                strDescSelectSkin = los.langDescription;
                strDescSelectSkinSkill1 = los.langDescriptionSkill1;
                strDescSelectSkinSkill2 = los.langDescriptionSkill2;
                strDescSelectSkinSkill3 = los.langDescriptionSkill3;


                if (with_fade && !only_anim_select) {
                        // Starts the fade by setting FadeOut, resetting the timer and raising
                        // isSelectSkin.
                        this.stateSelectSkin = StateFade.FadeOut;
                        this.timeSelectSkin = 0f;
                        this.isSelectSkin = true;
                } else {
                        this.imgSkinsPanelImage.color = Color.white;
                        this.imgSkinsPanelImage.sprite = this.spriteSelectSkin;
                        this.txtSkinsPanelDesc.color = Color.white;
                        this.txtSkinsPanelDesc.text = this.strDescSelectSkin;
                        // Hides the description box when the skin has an empty description.
                        this.txtSkinsPanelDesc.transform.parent.gameObject.SetActive(this.strDescSelectSkin.Length>0);
                        this.txtSkinsPanelDescSkill1.text = this.strDescSelectSkinSkill1;
                        this.txtSkinsPanelDescSkill1.color = Color.white;
                        this.txtSkinsPanelDescSkill2.text = this.strDescSelectSkinSkill2;
                        this.txtSkinsPanelDescSkill2.color = Color.white;
                        this.txtSkinsPanelDescSkill3.text = this.strDescSelectSkinSkill3;
                        this.txtSkinsPanelDescSkill3.color = Color.white;        
                }                

                if (!with_fade && only_anim_select) {
                        setAnimStateAllSkin(id);
                        scrollSkinToSelect();
                }
        }
        /// <summary>
        /// Same centering and clamping as scrollLocationToSelect, applied to the skin cards that
        /// initSkins placed at negative Y.
        /// </summary>
        public void scrollSkinToSelect() {
                float heightViewSkinsScroll = ((RectTransform)trSkinsSelectContent.parent).rect.height;
                float needYSkinSelected = gc.ObjectsM.ObjectsSkins[lastIdSelectSkin].trSkin.localPosition.y;
                float allYMenuSkins = ((RectTransform)trSkinsSelectContent).sizeDelta.y;

                float needContentSkin = - (heightViewSkinsScroll/2 + needYSkinSelected);
                if (needContentSkin < 0f) needContentSkin = 0f;
                else if ((needContentSkin + heightViewSkinsScroll) > allYMenuSkins) needContentSkin = (allYMenuSkins - heightViewSkinsScroll);

                Vector3 pos  = trSkinsSelectContent.localPosition;
                trSkinsSelectContent.localPosition = new Vector3(pos.x, needContentSkin, pos.z);

        }
        /// <summary>
        /// A repeat click on the selected skin is ignored. Otherwise the panel selection changes
        /// first and the snap scroller follows.
        /// </summary>
        public void btnSkinSelectOnClickEvent(string id) {
                if (lastIdSelectSkin == id) return;
                playFXButton();
                setSelectSkin(id);
                snapScriptScrollSkin.setScroll(id);

        }

        /// <summary>
        /// The change button is disabled right away, because the selected skin has just become the
        /// active one.
        /// </summary>
        public void btnSkinChange() {
                playFX(FXSkinChange);
                gc.activeHeroSkin(lastIdSelectSkin);
                btnSkinsChange.interactable = false;
        }
        /// <summary>
        /// Locations reuse the skin change sound and the shared change button, then close the menu.
        /// </summary>
        public void btnLocationChange() {
                playFX(FXSkinChange);
                gc.activeLocation(lastIdSelectLocation);
                btnSkinsChange.interactable = false;
                closeGeneral();
        }
        /// <summary>
        /// Routes the shared change button by tab: 0 means skins and 1 means locations. Any other
        /// value does nothing.
        /// </summary>
        public void btnSkinLocationChange() {
            if (curTabSkinsLocation==0) {
                btnSkinChange();
            } else if (curTabSkinsLocation==1) {
                btnLocationChange();
            }
        }
        /// <summary>
        /// An available skin is bought only when its current price is non-negative and affordable.
        /// Otherwise the shop opens. Example: money 100 and price 150 open the shop. An unavailable
        /// skin shows a toast instead.
        /// </summary>
        public void btnSkinBuyOnClickEvent(string id) {
                NorvoraObjectSkin los = gc.ObjectsM.ObjectsSkins[id];
                int curPrice = gc.ObjectsM.getCurPriceSkin(id);              

                if (los.cur_available_buy) {
                    if (curPrice >= 0 && gc.PM.CurMoney >= curPrice) {
                            playFX(FXBuy);
                            gc.skinBuy(id, curPrice);
                    } else {
                            playFXButton();
                            goToShop();
                    }
                } else {
                        playFXButton();
                        showToastNotAvailableSkin(id);
                }
        }

        public void btnSkinBuy() {
                btnSkinBuyOnClickEvent(lastIdSelectSkin);
        }

        /// <summary>
        /// Locations have no unlock check, and their price comes straight from the location object
        /// rather than a per-level lookup.
        /// </summary>
        public void btnLocationBuyOnClickEvent(string id) {

                NorvoraObjectLocation los = gc.ObjectsM.ObjectsLocations[id];
                int curPrice = los.price;

                    if (curPrice >= 0 && gc.PM.CurMoney >= curPrice) {
                            playFX(FXBuy);
                            gc.locationBuy(id, curPrice);
                    } else {
                            playFXButton();
                            goToShop();
                    }
        }

        public void btnLocationBuy() {
                btnLocationBuyOnClickEvent(lastIdSelectLocation);
        }

        public void btnSkinLocationBuy() {
            if (curTabSkinsLocation==0) {
                btnSkinBuy();
            } else if (curTabSkinsLocation==1) {
                btnLocationBuy();
            }
        }


        //--Табы локаций-скинов
        public void tabSkins() {
                // Switching runs only on a real tab change. The active tab's button is disabled so
                // it cannot be pressed again. The incoming list starts at alpha 0 and the fade
                // timer restarts.
                if (curTabSkinsLocation != 0) {
                        curTabSkinsLocation = 0;
                        playFXButton();
                        trTabSkins.GetComponent<Button>().interactable = false;
                        trTabLocations.GetComponent<Button>().interactable = true;

                        setCanvasBtnsSkinsChange(true);
                        cgSkinsSelect.alpha = 0f;
                        trSkinsSelect.gameObject.SetActive(true);
                        timerFadeTabSkinLocation = 0f;
                        isFadeTabSkinLocation = true;

                        // The (false, true) mode refreshes the panel immediately, syncs every card
                        // animator and scrolls to the kept selection.
                        setSelectSkin(lastIdSelectSkin, false, true);

                }
        }
        public void tabLocations() {
                if (curTabSkinsLocation != 1) {
                        curTabSkinsLocation = 1;
                        playFXButton();
                        trTabSkins.GetComponent<Button>().interactable = true;
                        trTabLocations.GetComponent<Button>().interactable = false;

                        setCanvasBtnsSkinsChange(false);
                        cgLocationsSelect.alpha = 0f;
                        trLocationsSelect.gameObject.SetActive(true);
                        timerFadeTabSkinLocation = 0f;
                        isFadeTabSkinLocation = true;

                        setSelectLocation(lastIdSelectLocation, false, true);
                }
        }

}
