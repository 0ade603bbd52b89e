/*
 * Plain record of four public int fields and one string, with no logic.
 */
using UnityEngine;

public class GuoDiData {

	public int guoDiId;

	public string guoDiName;

	public int xiaoHaoRenQi;

	public int guoDiImageId;

	public int guoDiDengJi;

}
