using UnityEngine;

/// <summary>
/// 扩展方法(用于扩展已有的类型)
/// </summary>
public static class GameObjectExtensions																	// 游戏对象扩展
{
	public static T AddChildComponent<T>(this GameObject obj) where T : MonoBehaviour					// 添加子组件
	{
		var child = new GameObject(typeof(T).Name);														// 创建子对象
		child.transform.SetParent(obj.transform);														// 将子对象的父对象设置为本对象
		var component = child.AddComponent<T>();														// 添加组件
		return component;																				// 返回
	}

}

/// <summary>
/// 扩展方法(用于扩展已有的类型) 方向扩展 上下左右
/// </summary>
public static class DirectionsExtensions																// 方向扩展
{
	/// <summary>
	/// Checks run in a fixed order: north, then east, then south. A diagonal such as (0,0) to (1,1)
	/// gives North, and equal points give West.
	/// </summary>
	public static Directions GetDirection(this Point p1, Point p2)										// 从p1点往p2点的方向
	{
		if (p1.y < p2.y) return Directions.North;														// p1点比p2点低 则同方向为上
		if (p1.x < p2.x) return Directions.East;														// p1点比p2点左 则同方向为右
		if (p1.y > p2.y) return Directions.South;														// p1点比p2点高 则同方向为下
		return Directions.West;																			// p1点比p2点右或相等 则同方向为左
	}

	/// <summary>
	/// Uses the same order as the point version, so (1,1) gives North and the zero vector gives
	/// West.
	/// </summary>
	public static Directions GetDirection(this Vector2 p)												// 以向量的向为准
	{
		if (p.y > 0) return Directions.North;															// 向上
		if (p.x > 0) return Directions.East;															// 向右
		if (p.y < 0) return Directions.South;															// 向下			
		return Directions.West;																			// 向左
	}

	/// <summary>
	/// Unit vector for each direction; any value other than the first three is treated as West.
	/// </summary>
	public static Vector2 GetNormal(this Directions dir)												// 标准化向量
	{
		switch (dir)																					// 以方向为基准
		{
			case Directions.North:																		// 向上
				return new Vector2(0f, 1f);
			case Directions.East:																		// 向右
				return new Vector2(1f, 0f);
			case Directions.South:																		// 向下
				return new Vector2(0f, -1f);															
			default:																					// 向左
				return new Vector2(-1f, 0f);
		}
	}
}

/// <summary>
/// 扩展方法(用于扩展已有的类型) 朝向扩展
/// </summary>
public static class FacingsExtensions																	// 朝向扩展
{
	/// <summary>
	/// Dot product of the unit vector from attacker to target with the target's facing. It is 1
	/// when the attacker is directly behind, -1 when directly in front, and about 0.707 on an exact
	/// diagonal, which counts as Back. Values between -0.45 and 0.45 count as Side.
	/// </summary>
	public static Facings GetFacing(this Troop attacker, Troop target)									// 部队1对部队2的朝向
	{
		var normal = target.dir.GetNormal();															// 部队2方向转换单位化向量
		var comparison = Vector2.Dot(((Vector2)(target.point - attacker.point)).normalized, normal);	// 部队2方向与部队1指向部队2方向向量点乘结果										
		if (comparison >= 0.45f) return Facings.Back;													// 点乘结果较大 说明两者是同一方向 也就是部队1处于部队2的后方
		if (comparison <= -0.45f) return Facings.Front;													// 点乘结果较小 说明两者是相反方向 也就是部队1处于部队2的前方
		return Facings.Side;																			// 侧方
	}

}
