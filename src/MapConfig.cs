/*
 * Holds static map and game settings and converts between local positions, cell coordinates and
 * flat cell indices using the cell size and column count.
 */
using UnityEngine;

/// <summary>
/// 地图的配置
/// </summary>
public class MapConfig
{
	//5.屏幕分辨率
	public static int WinSizeX = 750;
	public static int WinSizeY = 1334;
	//6.屏幕单位大小
	public static int NumOfCol = 50;
	public static int NumOfRow = 10;

	public static float CellSpaceX = 95;
	public static float CellSpaceY = 95;
	//7.英雄大小
	public static int RoleSizeX = 70;
	public static int RoleSizeY = 70;
	//8.相机捕获高度
	public static int CameraCatchY = -380;
    //9.相机高低(单机游戏水平)
    public static float CameraFollowHigh = 0;
    //10.跟踪相机的速度
    public static float CameraFollowNormal = 0.3f;
	//11.边框大小
	public static float FrameWidth = 15;
	public static float FrameHeight = 12;
	//12.回复精力的数量
	public static int NeedRecoverNum = 50;
	public static int NeedRecoverHigh = 10;
	//13.购买角色的金币数量
	public static int NeedBuyRoleCoins = 300;
	//14.进阶属性的特效显示最低的数量（4普通  5精英 6稀有 7史诗 8传说）
	public static int FourPaEffectLimitNum = 4;
	//15.5普通阶显示特效概率（概率=FivePaEffectLimitTime/FivePaEffectLimitTimes）
	public static int FivePaEffectLimitTime = 5;
	//16.5普通阶显示特效概率（概率=FivePaEffectLimitTime/FivePaEffectLimitTimes）
	public static int FivePaEffectLimitTimes = 3;
	//17.攻击属性的特效显示最低的数量（x/100最高）
	public static int AtkEffectLimitTime = 30;
    //18.是否允许出现游戏道具（小难游戏点）（雪粒子）
    public static bool InMapEffect = true;
	//19.多人游戏的地址
	public static string ServerURL = "http://server.example";

	public static bool isSingle;

	public static Vector2 getUnitPos(Vector2 worldPos,bool isDown = true)
	{
		// With isDown the division is truncated toward zero: (200, 100) gives cell (2, 1). The
		// other branch subtracts one for a negative value that is not a multiple of the cell size,
		// so x = -50 gives -1 instead of 0.
		if (isDown) {
			int col = (int)(worldPos.x/CellSpaceX);
			int row = (int)(worldPos.y/CellSpaceY);
			return new Vector2 (col, row);
		}
		else {
			int col = (int)(worldPos.x / CellSpaceX) + ((Mathf.Abs(worldPos.x % CellSpaceX) > 0) ? 1 : 0) * ((worldPos.x > 0) ? 0 : -1);
			int row = (int)(worldPos.y / CellSpaceY) + ((Mathf.Abs(worldPos.y % CellSpaceY) > 0) ? 1 : 0) * ((worldPos.y > 0) ? 0 : -1);
			return new Vector2 (col, row);
		}
	}

	public static Vector3 getWorldPos(Vector2 unitPos)
	{
		// Returns the cell centre: cell (11, 1) with 95 spacing gives (1092.5, 142.5).
		return new Vector3 ((unitPos.x + 0.5f)*CellSpaceX, (unitPos.y + 0.5f)*CellSpaceY, 0);
	}

	public static Vector2 getUnitPosByIndex(int unitIndex)
	{
		// Row-major, the inverse of row * NumOfCol + col: with 50 columns index 61 gives col 11,
		// row 1.
		int col = unitIndex % NumOfCol;
		int row = unitIndex / NumOfCol;
		return new Vector2(col, row);
	}

}
