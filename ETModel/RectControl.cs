/*
 * Once, at start, takes the ratio of the actual screen width to the CanvasScaler's reference width
 * and uses it to resize this RectTransform. The chosen mode decides where the ratio goes: width,
 * height, both, uniform localScale, or a GridLayoutGroup's cell size. The scaler is found on a
 * parent.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class RectControl : MonoBehaviour
{
    /// <summary>
    /// GridLayoutGroup 一行的格子数
    /// </summary>
    public int ConstraintX;

    /// <summary>
    /// 调整的方向
    /// </summary>
    public axisControl m_axisControl;
    /// <summary>
    /// 比例
    /// </summary>
    float m_tempScale;
    private void Start()
    {
        changeScale();
    }
    /// <summary>
    /// 转换比例
    /// </summary>
    private void changeScale()
    {
        RectTransform tempRect = gameObject.GetComponent<RectTransform>();

        // 获得当前分辨率  UI自适应宽度
        CanvasScaler caScaler = transform.GetComponentInParent<CanvasScaler>();
        float rw = caScaler.referenceResolution.x;
        float scal = caScaler.transform.localScale.x;
        // Screen width divided by the canvas scale gives the width in canvas units, and dividing
        // again by the reference width gives the stretch factor. For example, a 1920 screen with
        // canvas scale 1 and reference width 1280 gives 1.5.
        m_tempScale = (float)Screen.width / scal / rw;

        // 获得物体的默认宽高
        Vector2 tempV2 = tempRect.sizeDelta;
        // Each mode starts from the size set in the editor, and this runs only from Start, so the
        // ratio is applied once and is not updated if the screen size changes later.
        switch (m_axisControl)
        {

            case axisControl.Null:

                Debug.Log("没有做出改变轴向");
                break;
            //横向
            case axisControl.Horizontal:
                tempRect.sizeDelta = new Vector2(tempV2.x * m_tempScale, tempV2.y);
                break;
            //纵向 
            case axisControl.Vertical:
                tempRect.sizeDelta = new Vector2(tempV2.x, tempV2.y * m_tempScale);
                break;
            //双向
            case axisControl.both_Hor_Ver:
                tempRect.sizeDelta = tempV2 * m_tempScale;
                break;
            //缩放
            case axisControl.Scale:
                tempRect.transform.localScale = new Vector3(m_tempScale, m_tempScale, m_tempScale);
                break;

            //GridLayoutGroup  双向
            case axisControl.GridLayoutGroup_both:
                GridLayoutGroup grid = tempRect.GetComponent<GridLayoutGroup>();
                // Splits the rect width into ConstraintX columns after removing padding and the
                // gaps between them, so ConstraintX must be at least 1. For example, width 500,
                // padding 10 and 10, spacing 20 and 4 columns give (500 - 20 - 60) / 4 = 105.
                float cellW = (tempRect.rect.size.x - grid.padding.left - grid.padding.right - (grid.spacing.x * (ConstraintX - 1))) / ConstraintX;
                // Cells are kept square, whatever the rect height.
                float cellH = cellW;
                grid.cellSize = new Vector2(cellW, cellH);
                break;

            //GridLayoutGroup  X
            case axisControl.GridLayoutGroup_X:
                GridLayoutGroup gridLayoutGroupx = tempRect.GetComponent<GridLayoutGroup>();
                // Only the cell width is scaled; the Y mode below scales only the height.
                gridLayoutGroupx.cellSize = new Vector2(gridLayoutGroupx.cellSize.x * m_tempScale, gridLayoutGroupx.cellSize.y);
                break;
            //GridLayoutGroup  Y
            case axisControl.GridLayoutGroup_Y:
                GridLayoutGroup gridLayoutGroupy = tempRect.GetComponent<GridLayoutGroup>();
                gridLayoutGroupy.cellSize = new Vector2(gridLayoutGroupy.cellSize.x, gridLayoutGroupy.cellSize.y * m_tempScale);
                break;
        }
    }
}
