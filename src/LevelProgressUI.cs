/*
 * Shows a level-progress panel that drops into view, moves a player marker one step along a
 * three-column path, then slides back out and deactivates itself. Each activation runs
 * AnimateOpenProgress from OnEnable. With a saved run it computes a combined level index, writes
 * the stage-level label and places the marker on its grid cell; otherwise it takes the label from
 * GamePlayManager and keeps the current _level. The open tween's completion picks the marker move
 * from _level, and every branch ends in CloseAnimation.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class LevelProgressUI : MonoBehaviour
{
    /// <summary>
    /// Combined progress index. A value of 1 selects the fade-in reveal instead of a move.
    /// CloseAnimation increments it, so without a saved run it advances by one on each close.
    /// </summary>
    [SerializeField]
    private int _level=1;
    public GameObject content;
    public GameObject imgPlayer;
    public TextMeshProUGUI txtLevel;
    bool _init;
    [Header("Open Animation")]
    public float timeToStart=1f;
    public float timeWaiting=1f;
    public float timeOpening=0.5f;
    public float playerAnimTime=0.5f;
    public LeanTweenType openingEase=LeanTweenType.easeOutBack;
    public float playerScaleInit=3f;
    public float playerScaleTime=0.2f;
    public LeanTweenType playerScaleEase=LeanTweenType.easeOutBack;
    public float playerXMovement=1f;
    public float playerYMovement=1f;
    public float playerMovementTime=0.5f;
    private void OnEnable() 
    {
        AnimateOpenProgress();
    }

    private void OnDisable() 
    {
        // Drops pending tweens on this object and the player image, so a later activation starts
        // from a clean state.
        LeanTween.cancel(this.gameObject);
        LeanTween.cancel(imgPlayer);
    }

    public void AnimateOpenProgress()
    {
        if (Singleton<SaveManager>.Instance.saveData.isRunSaved)
        {
            int lvl=Singleton<SaveManager>.Instance.saveData.runData.Level;
            int stage=Singleton<SaveManager>.Instance.saveData.runData.Stage;
            // Three levels per stage are folded into one index, e.g. stage 2, level 3 gives 3 +
            // 3*1 = 6.
            _level=lvl+3*(stage-1);
            txtLevel.text=""+Singleton<LocalizationManager>.Instance.GetLocalizedValue("level")+" "+stage+"-"+lvl;
            // The marker cell is two behind the index, clamped at 0. For _level 6 this gives lvl
            // 4, which is row 1, column 1.
            lvl=Mathf.Max(_level-2,0);
            // Cells 3 and 5 are swapped so the second row's column order is reversed, which
            // matches the leftward moves used for levels 5 and 6.
            if (lvl==3)
            {
                lvl=5;
            }
            else if(lvl==5)
            {
                lvl=3;
            }
            int rowsY=(lvl)/3;
            int colsX=(lvl)%3;
            float xMov=colsX*playerXMovement;
            float yMov=rowsY*playerYMovement;
            // The grid offset is added to the marker's current local position rather than to a
            // fixed origin; y decreases by one row step per row.
            Vector3 pos=new Vector3(xMov+imgPlayer.transform.localPosition.x,imgPlayer.transform.localPosition.y-yMov,imgPlayer.transform.localPosition.z);
            imgPlayer.transform.localPosition=pos;
        }
        else
        {
            txtLevel.text=""+Singleton<LocalizationManager>.Instance.GetLocalizedValue("level")+" "+SemiSingleton<GamePlayManager>.Instance.GetStage()+"-"+SemiSingleton<GamePlayManager>.Instance.GetLvl();
        }
        // Content starts at local y 1260 and is tweened to 0 after timeToStart; CloseAnimation
        // later sends it to 1080.
        content.transform.localPosition=new Vector3(0,1260,0);
        // For the first level the marker is hidden, enlarged to playerScaleInit and made fully
        // transparent, ready for the reveal below.
        if (_level==1)
        {
            imgPlayer.SetActive(false);
            imgPlayer.transform.localScale=new Vector3(playerScaleInit,playerScaleInit,playerScaleInit);
            imgPlayer.GetComponent<Image>().color=new Vector4(1,1,1,0);
        }
        LeanTween.moveLocalY(content,0,timeOpening).setEase(openingEase).setDelay(timeToStart).setOnComplete(()=>
        {

            if (_level==1)
            {
                imgPlayer.SetActive(true);
                LeanTween.scale(imgPlayer,Vector3.one,playerScaleTime).setEase(playerScaleEase).setDelay(timeWaiting);
                LeanTween.alpha(imgPlayer.GetComponent<RectTransform>(),1,playerScaleTime).setDelay(timeWaiting).setOnComplete(()=>
                {
                    CloseAnimation();
                });
            }
            else if (_level<4 || _level>7 && _level<10)
            {
                LeanTween.moveLocalX(imgPlayer,imgPlayer.transform.localPosition.x+playerXMovement,playerMovementTime).setDelay(timeWaiting).setOnComplete(()=>
                {
                    CloseAnimation();
                });
            }
            else if (_level>4 && _level<7)
            {
                 LeanTween.moveLocalX(imgPlayer,imgPlayer.transform.localPosition.x-playerXMovement,playerMovementTime).setDelay(timeWaiting).setOnComplete(()=>
                {
                    CloseAnimation();
                });
            }
            else if (_level<10)
            {
                LeanTween.moveLocalY(imgPlayer,imgPlayer.transform.localPosition.y-playerYMovement,playerMovementTime).setDelay(timeWaiting).setOnComplete(()=>
                {
                    CloseAnimation();
                });
            }
            else
            {
                LeanTween.moveLocalX(imgPlayer,imgPlayer.transform.localPosition.x-playerXMovement,playerMovementTime).setDelay(timeWaiting); 
                LeanTween.moveLocalY(imgPlayer,imgPlayer.transform.localPosition.y-playerYMovement,playerMovementTime).setDelay(timeWaiting).setOnComplete(()=>
                {
                    CloseAnimation();
                });
            }
        });
    }

    public void CloseAnimation()
    {
        
        // Uses the same ease and duration as the opening. Deactivating in the callback triggers
        // OnDisable's tween cancel.
        LeanTween.moveLocalY(content,1080,timeOpening).setEase(openingEase).setDelay(timeWaiting).setOnComplete(()=>
        {
            _level++;
            this.gameObject.SetActive(false);
        });
    }
}
