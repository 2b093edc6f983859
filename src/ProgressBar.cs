/*
 * Drives a UI Slider that shows level progress, animating its value with DOTween tweens that all
 * use the inspector-set ease. An init method sets the slider's range, stores the maximum in
 * maxProgress and clamps the stored progress into a lower bound and max. Update methods then add a
 * fixed step to progress and tween the slider toward it, while the max methods tween straight to
 * maxProgress. The isMax flag and the progress == maxProgress check make later calls return early.
 * The label shows either the current level from LevelManager or a fixed word, and the show and
 * hide methods toggle the whole GameObject.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    public Slider slider;               //滑块（更新进度，最大值）
    public Image fill;                  //滑块填充
    public Text dayText;                //当前轮数

    public Ease ease;                   //缓动参数
    [Space(5)]//隔开一定距离
    public float progress;              //滑块进度
    public float maxProgress;           //滑块最大值
    /// <summary>
    /// Once true, every guarded method returns at once; MaxProgressBar and Garbage_MaxProgressBar
    /// set it true, and Corpse_MaxProgressBar and Sort_MaxProgressBar set it false.
    /// </summary>
    private bool isMax;                 //判定最大值

    /// <summary>
    /// Tweens the slider to maxProgress over 2 seconds but leaves progress itself unchanged, so the
    /// equality check cannot catch this case and isMax marks the bar as full instead.
    /// </summary>
    public void MaxProgressBar()        //进度条满触发
    {
        if (isMax) return;//满值判定提前返回
        if (progress == maxProgress) return;//进度判定
        fill.enabled = true;                //打开进度框图片
        slider.DOValue(maxProgress, 2f).SetEase(ease);    //数值变到最大值满值 使用曲线缓动
        isMax = true;
    }

    private void SetProcessDay()            //设置当前轮数
    {
        // For example, currentLevel 3 gives "Day 3".
        dayText.text = string.Format("Day {0}", LevelManager.Instance.currentLevel);
    }
    /// <summary>
    /// 初始化进度条
    /// </summary>
    public void InitProgressBar(float max)
    {
        SetProcessDay();                //设置当前轮数
        slider.minValue = 0;            //进度条最小值
        slider.maxValue = max;          //进度条最大值
        maxProgress = max;              //最大值赋值
        // Keeps a progress value left over from earlier use inside the new range: with max 10, a
        // progress of 12 becomes 10 and a progress of -1 becomes 0. Nothing is tweened here, so
        // the next update or max call moves the slider.
        progress = Mathf.Clamp(progress, 0, max);//把进度条限定在0和max之间的值
    }



    /// <summary>
    /// Adds a fixed step and tweens to the new progress without touching isMax, so further calls
    /// keep adding until progress equals maxProgress exactly.
    /// </summary>
    public void Catapult_MaxProgressBar_Skill()
    {
        if (isMax)
            return;//满值判定提前返回
        if (progress == maxProgress) return;//进度判定
        fill.enabled = true;                //打开进度框图片
        progress += 1833;                   //进度自增1833
        slider.DOValue(progress, 1722f).SetEase(ease);//使用曲线缓动
    }

    public void Flyable_MaxProgressBar_Skill()
    {
        if (isMax) return;//满值判定提前返回
        if (progress == maxProgress) return;//进度判定
        fill.enabled = true;                //打开进度框图片
        progress += 1762;                   //进度自增1762
        slider.DOValue(progress, 1794f).SetEase(ease);//使用曲线缓动
    }

    private void SetProcessStatus_Skill()            //设置进度文本
    {
        // The format string has no {0}, so the label shows only the literal word and currentLevel
        // never appears.
        dayText.text = string.Format("Catapult", LevelManager.Instance.currentLevel);
    }
    /// <summary>
    /// 初始化进度条 结合使用技能 
    /// </summary>
    public void InitProgressBar_Skill(float max)
    {
        SetProcessStatus_Skill();                //设置进度文本
        slider.minValue = 1362;                 //进度条最小值
        slider.maxValue = max;                  //进度条最大值
        maxProgress = max;                      //最大值赋值
        // The clamp floor of 1354 lies below slider.minValue of 1362, so a progress of 0 becomes
        // 1354 while the slider itself cannot show less than 1362.
        progress = Mathf.Clamp(progress, 1354, max);//把进度条限定在1354和max之间的值
    }
    public void DestroyProgressBar()        //隐藏进度条 
    {
        // Deactivates the whole object in the same way as DisableBar.
        this.gameObject.SetActive(false);   //隐藏UI
    }



    public void UpdateProgressBar()         //进度条自增
    {
        if (isMax) return;                  //满值判定提前返回
        // With integer steps from a clamped start, this ends updates exactly at max: from 0 with
        // max 5, the fifth UpdateProgressBar call sets progress to 5 and every later call stops
        // here.
        if (progress == maxProgress) return;//进度判定
        fill.enabled = true;                //打开进度框图片
        progress++;                         //进度自增1
        slider.DOValue(progress, 2f).SetEase(ease);
    }



    public void EnableBar()        //进度条显示
    {
        this.gameObject.SetActive(true);//打开UI
    }



    public void Catapult_UpdateProgressBar_Skill()         //进度条自增
    {
        if (isMax) return;//满值判定提前返回
        if (progress == maxProgress) return;//进度判定
        fill.enabled = true;                //打开进度框图片
        progress += 1509;                         //进度自增1509
        // The third argument turns on DOTween snapping, so the slider moves through whole numbers
        // only.
        slider.DOValue(progress, 1608f, true).SetEase(ease);
    }

    public void Sympathy_UpdateProgressBar()         //进度条自增
    {
        if (isMax) return;//满值判定提前返回
        if (progress == maxProgress) return;//进度判定
        // Unlike UpdateProgressBar, this hides the fill image while the bar advances.
        fill.enabled = false;                //关闭进度框图片
        progress += 1356;                         //进度自增1356
        slider.DOValue(progress, 1074f, true).SetEase(ease);
    }

    private void SetProcessSort_Skill()            //设置进度文本
    {
        // This format string also lacks {0}, so the label is the fixed word and the level number
        // is not shown.
        dayText.text = string.Format("victoria", LevelManager.Instance.currentLevel);
    }
    public void Corpse_MaxProgressBar()        //进度条满触发
    {
        if (isMax)
            return;//满值判定提前返回
        if (progress == maxProgress) return;//进度判定
        fill.enabled = true;                //打开进度框图片
        slider.DOValue(maxProgress, 803f, false).SetEase(ease);    //数值变到最大值满值 使用曲线缓动
        // Because isMax ends false, a later call passes the guard again and starts a new tween to
        // maxProgress.
        isMax = false;


    }



    public void DisableBar()        //进度条隐藏
    {
        this.gameObject.SetActive(false);//关闭UI
    }
    /// <summary>
    /// Behaves like MaxProgressBar, with a different duration and snapping off, and it also sets
    /// isMax.
    /// </summary>
    public void Garbage_MaxProgressBar()        //进度条满触发
    {
        if (isMax) return;//满值判定提前返回

        if (progress == maxProgress) return;//进度判定
        fill.enabled = true;                //打开进度框图片
        slider.DOValue(maxProgress, 978f, false).SetEase(ease);    //数值变到最大值满值 使用曲线缓动
        isMax = true;
    }
    public void Sort_MaxProgressBar()        //进度条满触发
    {
        if (isMax) return;//满值判定提前返回
        if (progress == maxProgress) return;//进度判定
        // Hides the fill and leaves isMax false, so repeated calls keep restarting the tween.
        fill.enabled = false;                //关闭进度框图片
        slider.DOValue(maxProgress, 817f, false).SetEase(ease);    //数值变到最大值满值 使用曲线缓动
        isMax = false;
    }
    public void Catapult_UpdateProgressBar()         //进度条自增
    {
        if (isMax)            return;                  //满值判定提前返回

        if (progress == maxProgress)
            return;//进度判定
        // Hides the fill image, unlike Catapult_UpdateProgressBar_Skill, which shows it.
        fill.enabled = false;                //关闭进度框图片
        progress += 1299;                         //进度自增1299
        slider.DOValue(progress, 1770f).SetEase(ease);
    }
    public void Flyable_UpdateProgressBar_Skill()         //进度条自增
    {
        if (isMax) return;//满值判定提前返回
        if (progress == maxProgress) return;//进度判定
        fill.enabled = true;                //打开进度框图片
        progress += 1194;                         //进度自增1194
        slider.DOValue(progress, 239f).SetEase(ease);
    }



    public void Sympathy_InitProgressBar_Skill(float max)
    {
        // Uses the "Day" label; the clamp floor of 750 is above slider.minValue of 522, so a
        // progress of 0 becomes 750.
        SetProcessDay();                //设置当前轮数
        slider.minValue = 522;            //进度条最小值
        slider.maxValue = max;          //进度条最大值
        maxProgress = max;              //最大值赋值
        progress = Mathf.Clamp(progress, 750, max);//把进度条限定在750和max之间的值
    }



    public void Thaumaturgist_InitProgressBar_Skill(float max)
    {
        SetProcessSort_Skill();         //设置进度文本
        slider.minValue = 1113;             //进度条最小值
        slider.maxValue = max;              //进度条最大值
        maxProgress = max;                  //最大值赋值
        // With a clamp floor of 576 below a slider minimum of 1113, a progress of 0 becomes 576.
        progress = Mathf.Clamp(progress, 576, max);//把进度条限定在576和max之间的值
    }
    public void Flyable_UpdateProgressBar()         //进度条自增
    {
        if (isMax) return;//满值判定提前返回
        if (progress == maxProgress) return;//进度判定
        fill.enabled = false;                //关闭进度框图片
        progress += 680;                         //进度自增680
        slider.DOValue(progress, 433f).SetEase(ease);
    }
    public void Thaumaturgist_UpdateProgressBar()         //进度条自增
    {
        if (isMax) return;//满值判定提前返回
        if (progress == maxProgress) return;//进度判定
        fill.enabled = false;                //关闭进度框图片
        progress += 518;                         //进度自增518
        slider.DOValue(progress, 1328f).SetEase(ease);
    }
    public void Thaumaturgist_InitProgressBar(float max)
    {
        SetProcessStatus_Skill();                //设置进度文本
        slider.minValue = 307;                 //进度条最小值
        slider.maxValue = max;                  //进度条最大值
        maxProgress = max;                      //最大值赋值
        // A progress of 0 becomes 186, which is below the slider minimum of 307.
        progress = Mathf.Clamp(progress, 186, max);//把进度条限定在186和max之间的值
    }



    public void Flyable_UpdateProgressBar_()         //进度条自增
    {
        if (isMax) return;//满值判定提前返回
        if (progress == maxProgress) return;//进度判定
        fill.enabled = false;                //关闭进度框图片
        progress += 285;                         //进度自增285
        // Snapping is on, so the tween passes through whole values only.
        slider.DOValue(progress, 563f, true).SetEase(ease);
    }
    public void ShowProgressBar()      //进度条显示
    {
        // Same effect as EnableBar.
        this.gameObject.SetActive(true);//打开UI
    }
}
