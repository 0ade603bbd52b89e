/*
 * Plain data holder with an id, a name, xiaoHaoZiJin, yinPinDengJi and imageId, and no behavior.
 */
using UnityEngine;

public class YinPinData
{
    public int yinPinId;
    public string yinPinName;
    public int xiaoHaoZiJin;

    public int yinPinDengJi;
    public int imageId;
}
