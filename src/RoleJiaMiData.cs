/*
 * Holds three numeric values only as strings made by CommonDefine.EnCrypt of their text form. Each
 * getter decrypts and parses on every read, and each setter encrypts again. An empty string means
 * unset. The Init and Get string methods copy the encrypted text for ziJin and renQi as it is,
 * without decrypting it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoleJiaMiData
{ 
    public double ziJin
    {
        get
        {
            // When unset, ziJin reads as -1, while the two int properties read as 0.
            if (ziJin_ == string.Empty)
            {
                return -1;
            }
            return double.Parse(CommonDefine.DeCrypt(ziJin_));
        }
        set 
        { 
            ziJin_ = CommonDefine.EnCrypt(value.ToString());
        }
    }
    private string ziJin_ = string.Empty;
    
    public int renQi
    {
        get
        {
            if (renQi_ == string.Empty)
            {
                return 0;
            }
            return int.Parse(CommonDefine.DeCrypt(renQi_));
        }
        set
        {
            renQi_ = CommonDefine.EnCrypt(value.ToString());
        }
    }
    private string renQi_ = string.Empty;

    public int keFenPeiChuShiJingYan 
    {
        get 
        {
            if (keFenPeiChuShiJingYan_ == string.Empty)
            {
                return 0;
            }
            return int.Parse(CommonDefine.DeCrypt(keFenPeiChuShiJingYan_));
        }
        set
        {
            keFenPeiChuShiJingYan_ = CommonDefine.EnCrypt(value.ToString());
        }
    }
    private string keFenPeiChuShiJingYan_ = string.Empty;

    /// <summary>
    /// The string is stored without any check. The next ziJin read parses whatever
    /// CommonDefine.DeCrypt returns, so it should be text that came from the setter or from
    /// GetZiJinString.
    /// </summary>
    public void InitZiJin(string ziJin_)
    {
        this.ziJin_ = ziJin_;
    }

    public string GetZiJinString()
    {
        return ziJin_;
    }

    public void InitRenQi(string renQi_)
    {
        this.renQi_ = renQi_;
    }
    
    public string GetRenQiString()
    {
        return renQi_;
    }
}
