/*
 * Extends UIGridReuse so that a given item's line scrolls to the top or bottom of the view,
 * animated by a SpringVal on the scroll view. The scroll range is lengthened by the height of the
 * first item's disenchant collider, which SetAdditionalRange measures once.
 */
using UnityEngine;

public class UISkillGridReuse : UIGridReuse {
    private int _curLineIndex;
    private float _additionalRangeY;
    private bool _isSetRange = false;

    public UISkillGridReuse() {
    }

    public void SetAdditionalRange() {
        if(this._isSetRange) {
            return;
        }
        // With no items yet, the flag stays false so a later call can still measure.
        if(this._LstItem.Count == 0) {
            return;
        }
        var go = this._LstItem[0];
        var item = go.GetComponent<ITEM_skillcard_large_list>();
        var size = item._goDisenchant.GetComponent<BoxCollider>().size;
        this._additionalRangeY = size.y;
        this._isSetRange = true;
    }

    public void MoveToIndex(int itemIndex) {
        var springPanel = this._ScrollView.GetComponent<SpringPanel>();
        if(null != springPanel) {
            springPanel.enabled = false;
        }
        this._curLineIndex = itemIndex / this._gridMaxPerLine;
        if(this._curLineIndex == this._maxLineIndex) {
            this.MoveToLine(this._curLineIndex, LINE_PIVOT.BOTTOM);
        } else {
            this.MoveToLine(this._curLineIndex, LINE_PIVOT.TOP);
        }
    }

    public void MoveToLine(int lineIndex, LINE_PIVOT pivot) {
        this._targetScrollViewPosEnabled = true;
        var springVal = util.GetOrAddComponent<SpringVal>(this._ScrollView.gameObject);
        springVal._TargetVal = this.GetMoveAmount(lineIndex, pivot);
        // Current value is set after the target, so any drop made by the target setter is
        // overwritten by the real scroll offset.
        springVal._CurVal = this._curScrollViewPos - this._originScrollViewPos;
        springVal._ImmediatelyMoveIfTargetValLessThanCurVal = false;
        // When the spring settles, the scroll view is moved to the exact target.
        springVal._OnFinished = delegate () {
            this._targetScrollViewPosEnabled = false;
            this.MoveScrollView(springVal._TargetVal);
        };
        springVal.enabled = true;
    }

    private float GetMoveAmount(int lineIndex, LINE_PIVOT pivot) {
        if(lineIndex > this._maxLineIndex) {
            lineIndex = this._maxLineIndex;
        }
        var moveAmount = lineIndex * this._cellLength;
        if(LINE_PIVOT.TOP == pivot) { 
            moveAmount -= (this._clippingLength - this._cellLength) * 0.5f;
        } else if(LINE_PIVOT.BOTTOM == pivot) {
            moveAmount -= (this._clippingLength - this._cellLength - this._additionalRangeY);
        }

        var maxMoveAmount = (this._maxLineIndex + 1) * this._cellLength - this._clippingLength + this._additionalRangeY;
        maxMoveAmount = Mathf.Max(0, maxMoveAmount);
        moveAmount = Mathf.Min(maxMoveAmount, moveAmount);
        moveAmount = Mathf.Max(0, moveAmount);
        return moveAmount;
    }
}
