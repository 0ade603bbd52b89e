/*
 * Drives the new-player guide. The CheckZhiDao coroutine polls once per frame until the current
 * step is End. The step's enum value picks an item from zhiDaoItemList, and the item is shown once
 * its target button is active in the hierarchy and the item itself is not yet showing. When the
 * guide ends, the coroutine clears GameManager's reference to itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ZhiDaoPanel : MonoBehaviour
{
    public List<PreZhiDaoItem> zhiDaoItemList = new List<PreZhiDaoItem>();
    public Button zhiDaoButton;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowPanel()
    {
        gameObject.SetActive(true);
    }

    public IEnumerator CheckZhiDao()
    {
        while(GameDatas.currentZhiDao != enZhiDao.End)
        {
            // The list order must match the enZhiDao values, since the step's byte value is used
            // as the index.
            PreZhiDaoItem zhiDao = zhiDaoItemList[(byte)GameDatas.currentZhiDao];
            if(zhiDao.clickButtonGo!= null && zhiDao.clickButtonGo.activeInHierarchy && !zhiDao.gameObject.activeInHierarchy)
            {
                bool ok = true;
                // The DianJiYingYe2 step also waits until yingYeKeYongFlg is active.
                if(GameDatas.currentZhiDao == enZhiDao.DianJiYingYe2){
                    ok = GameManager.gameManagerInsta.mainUIPanel.yingYeKeYongFlg.activeSelf;
                }

                if (ok)
                {
                    ShowPanel();
                    if (GameDatas.currentZhiDao == enZhiDao.DianJiDengJi)
                    {
                        // Parents the pointer to dengJiText so that (0, -150, 0) is measured in
                        // that text's local space, then parents it back. Setting parent keeps the
                        // world position, so the offset survives the move back.
                        zhiDao.shouZhiTransfrom.parent = GameManager.gameManagerInsta.mainUIPanel.dengJiText.transform;
                        zhiDao.shouZhiTransfrom.localPosition = new Vector3(0, -150, 0);
                        zhiDao.shouZhiTransfrom.parent = zhiDao.transform;
                    }


                    zhiDao.gameObject.SetActive(true);
                }
            }
            // Yielding each frame spreads the polling over frames instead of blocking.
            yield return new WaitForEndOfFrame();
        }
        GameManager.gameManagerInsta.xinShouZhiDaoCoroutine = null;
    }
}
