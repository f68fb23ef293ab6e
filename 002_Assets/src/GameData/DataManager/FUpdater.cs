/*
 * Sets up a tutorial popup with three skill-card slots. For each slot it finds the slot object by
 * name, hides its cross mark, and adds a dummy skill card from a prefab. It then raises that
 * card's widget depths so that later cards draw above earlier ones.
 */
using UnityEngine;

    public class popup_tutorialcard_dump : MonoBehaviour
    {
        /// <summary>
        /// One cross mark per slot, filled by Show; the loop's fixed count of 3 also fixes how many
        /// entries of skillcardID are read.
        /// </summary>
        GameObject[]    selectMark = new GameObject[3];

        public popup_tutorialcard_dump() { }

        public void Show(int[] skillcardID)
        {
            for (int i = 0; i < 3; ++i)
            {
                string str = string.Format("skillcard_location_0{0}", i + 1);
                GameObject parent = util.FindChildRecursive(gameObject.transform, str, false).gameObject;
                selectMark[i] = util.FindChildRecursive(parent.transform, "img_x", false).gameObject;
                selectMark[i].SetActive(false);

                GameObject obj = NGUITools.AddChild(parent, ResourceManager.Load<GameObject>("UI/Prefab/Common/Skill_Card"));
                obj.GetComponent<UIMessageSkillCard>().SkillID = skillcardID[i];
                obj.GetComponent<UIMessageSkillCard>().IsDummy = true;

                UIWidget[] widgets = obj.GetComponentsInChildren<UIWidget>(true);
                foreach (UIWidget w in widgets)
                {
                    // Slot index i adds i*10 to every widget depth in the card, e.g. the third
                    // card (i = 2) gets +20.
                    w.depth += (i * 10);
                }
            }
        }
    }
