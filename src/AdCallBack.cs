//广告回调
public delegate void AdCallBack();
