namespace WELRINOR
{
	/// <summary>
	/// One award row with eight fixed slots instead of arrays. Slot N groups randN, award_idN and
	/// numN, so a ninth slot needs three new properties.
	/// </summary>
	public class Cfg_Award
	{	
		/// <summary>
		/// 奖励Id
		/// </summary>
		public int Id{get; set;}
		/// <summary>
		/// 奖励图标
		/// </summary>
		public int icon{get; set;}
		/// <summary>
		/// 奖励标题
		/// </summary>
		public string tile{get; set;}
		/// <summary>
		/// 奖励类型
		/// </summary>
		public string Type{get; set;}
		/// <summary>
		/// 权重
		/// </summary>
		public int rand1{get; set;}
		/// <summary>
		/// 奖励类型id
		/// </summary>
		public int award_id1{get; set;}
		/// <summary>
		/// 奖励数量
		/// </summary>
		public int num1{get; set;}
		/// <summary>
		/// 权重
		/// </summary>
		public int rand2{get; set;}
		/// <summary>
		/// 奖励类型id
		/// </summary>
		public int award_id2{get; set;}
		/// <summary>
		/// 奖励数量
		/// </summary>
		public int num2{get; set;}
		/// <summary>
		/// 权重
		/// </summary>
		public int rand3{get; set;}
		/// <summary>
		/// 奖励类型id
		/// </summary>
		public int award_id3{get; set;}
		/// <summary>
		/// 奖励数量
		/// </summary>
		public int num3{get; set;}
		/// <summary>
		/// 权重
		/// </summary>
		public int rand4{get; set;}
		/// <summary>
		/// 奖励类型id
		/// </summary>
		public int award_id4{get; set;}
		/// <summary>
		/// 奖励数量
		/// </summary>
		public int num4{get; set;}
		/// <summary>
		/// 权重
		/// </summary>
		public int rand5{get; set;}
		/// <summary>
		/// 奖励类型id
		/// </summary>
		public int award_id5{get; set;}
		/// <summary>
		/// 奖励数量
		/// </summary>
		public int num5{get; set;}
		/// <summary>
		/// 权重
		/// </summary>
		public int rand6{get; set;}
		/// <summary>
		/// 奖励类型id
		/// </summary>
		public int award_id6{get; set;}
		/// <summary>
		/// 奖励数量
		/// </summary>
		public int num6{get; set;}
		/// <summary>
		/// 权重
		/// </summary>
		public int rand7{get; set;}
		/// <summary>
		/// 奖励类型id
		/// </summary>
		public int award_id7{get; set;}
		/// <summary>
		/// 奖励数量
		/// </summary>
		public int num7{get; set;}
		/// <summary>
		/// 权重
		/// </summary>
		public int rand8{get; set;}
		/// <summary>
		/// 奖励类型id
		/// </summary>
		public int award_id8{get; set;}
		/// <summary>
		/// 奖励数量
		/// </summary>
		public int num8{get; set;}
	}
}
