/*
 * Static facade that forwards analytics events to TalkingData and, when AppConfig enables umeng,
 * to Umeng as well. TalkingData calls sit in try/catch blocks that log and continue, so a failing
 * call there does not stop the Umeng call after it; Umeng calls are not wrapped. Charges are
 * tracked in two steps: OnChargeRequest stores an Order under its order id, and OnChargeSuccess
 * reads it back for Umeng, so a request must precede its success with the same id.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TDProxy {

	static readonly string PaymentType = "Sms";

	static Dictionary<string,Order> orders=new Dictionary<string, Order>();

	static void LogException(Exception e){
		Debug.LogException (e);
	}


	/// <summary>
	/// 取得玩家设备标识符。
	/// </summary>
	/// <returns>玩家设备标识符符。</returns>
	public static string GetDeviceId() {
		try{
			return TalkingDataGA.GetDeviceId();
		}catch(Exception e){
			LogException(e);
			// Returned in place of the TalkingData device id whenever that call throws.
			return "123456789abcdef";
		}
	}

	public static void SetLevel(int level){
		try{
			// account is assigned only in TalkinDataStarter's umeng branch; if it is null the
			// exception is caught and logged and the Umeng level call is skipped.
			TalkinDataStarter.account.SetLevel(level);
			if(AppConfig.Get().umeng){
				Umeng.GA.SetUserLevel(level+"");
			}
		}catch(Exception e){
			LogException(e);
		}
	}


	/// <summary>
	/// 统计在现金市场(充值)购买虚拟币事件的请求.
	/// </summary>
	/// <param name="orderId">Order identifier.</param>
	/// <param name="iapId">Iap identifier.</param>
	/// <param name="currenctAmount">Currenct amount.</param>
	/// <param name="currenctType">Currenct type.</param>
	/// <param name="virtualCurrenctAmount">Virtual currenct amount.</param>
	public static void OnChargeRequest(string orderId, string iapId, double currenctAmount, string currenctType, double virtualCurrenctAmount){
		try{
			TDGAVirtualCurrency.OnChargeRequest(orderId,iapId,currenctAmount,currenctType,virtualCurrenctAmount,PaymentType);
		}catch(Exception e){
			LogException(e);
		}
		
		Order order=new Order();
		order.cash=currenctAmount;
		order.source=PaymentType;
		order.item=iapId;
		// Virtual amount is truncated, so 60.9 becomes a count of 60.
		order.count=(int)virtualCurrenctAmount;
		// Virtual units per cash unit: 60 virtual for 6 cash gives 10.
		order.price=virtualCurrenctAmount/currenctAmount;
		// Dictionary.Add throws on a repeated order id.
		orders.Add (orderId, order);
	}
	
	/// <summary>
	/// 统计在现金市场上收到一笔订单的支付结果.
	/// </summary>
	/// <param name="orderId">Order identifier.</param>
	public static void OnChargeSuccess(string orderId){
		try{
			TDGAVirtualCurrency.OnChargeSuccess(orderId);
		}catch(Exception e){
			LogException(e);
		}
		if(AppConfig.Get().umeng){

			// The indexer throws for an id that OnChargeRequest never stored; this lookup runs
			// only when umeng is on.
			Order order=orders[orderId];

			Umeng.GA.PaySource paySource=Umeng.GA.PaySource.AppStore;
			// source is always PaymentType, set in OnChargeRequest, so the Sms branch is the one
			// taken.
			if(order.source.Equals("AppStore")){
				paySource=Umeng.GA.PaySource.AppStore;
			}else if(order.source.Equals("Sms")){
				paySource=Umeng.GA.PaySource.移动;
			}
			Umeng.GA.Pay(order.cash,paySource,order.item,order.count,order.price);

		}
		
	}

	/// <summary>
	/// 统计玩家获得虚拟币加入系统的事件奖励.
	/// </summary>
	/// <param name="virtualCurrencyAmount">Virtual currency amount.</param>
	/// <param name="reason">Reason.</param>
	public static void OnReward(double virtualCurrencyAmount, string reason){
		try{
			TDGAVirtualCurrency.OnReward(virtualCurrencyAmount,reason);
		}catch(Exception e){
			LogException(e);
		}

		if(AppConfig.Get().umeng){
			// The reason is sent only to TalkingData; Umeng always gets the same bonus source.
			Umeng.GA.Bonus(virtualCurrencyAmount,Umeng.GA.BonusSource.玩家赠送);
		}
	}

	/// <summary>
	/// 统计玩家虚拟币购买道具的事件.
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="itemNumber">Item number.</param>
	/// <param name="priceVirtualCurrecny">Price virtual currecny.</param>
	public static void OnPurchase(string item, int itemNumber, double priceVirtualCurrecny){
		try{
			TDGAItem.OnPurchase(item,itemNumber,priceVirtualCurrecny);
		}catch(Exception e){
			LogException(e);
		}

		if(AppConfig.Get().umeng){
			Umeng.GA.Buy(item,itemNumber,priceVirtualCurrecny);
		}
	}

	/// <summary>
	/// 统计玩家虚拟币的消耗.
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="itemNumber">Item number.</param>
	public static void OnUse(string item, int itemNumber){
		try{
			TDGAItem.OnUse(item,itemNumber);
		}catch(Exception e){
			LogException(e);
		}

		if(AppConfig.Get().umeng){
			// Umeng receives a fixed price of 50 for every item.
			Umeng.GA.Use(item,itemNumber,50);
		}
	}

	/// <summary>
	/// 统计关卡任务的开始的事件
	/// </summary>
	/// <param name="missionId">Mission identifier.</param>
	public static void OnMissionBegin(string missionId){
		try{
			TDGAMission.OnBegin (missionId);
		}catch(Exception e){
			LogException(e);
		}

		if(AppConfig.Get().umeng){
			Umeng.GA.StartLevel(missionId);
		}
	}

	/// <summary>
	/// 统计关卡任务的结束的事件
	/// </summary>
	/// <param name="missionId">Mission identifier.</param>
	public static void OnMissionComplete(string missionId){
		try{
			TDGAMission.OnCompleted(missionId);
		}catch(Exception e){
			LogException(e);
		}

		if(AppConfig.Get().umeng){
			Umeng.GA.FinishLevel(missionId);
		}
	}

	/// <summary>
	/// 统计关卡任务失败的事件
	/// </summary>
	/// <param name="missionId">Mission identifier.</param>
	/// <param name="reason">Reason.</param>
	public static void OnMissionFailed( string missionId, string reason){
		try{
			TDGAMission.OnFailed(missionId,reason);
		}catch(Exception e){
			LogException(e);
		}

		if(AppConfig.Get().umeng){
			// Umeng gets the mission id only; reason goes only to TalkingData.
			Umeng.GA.FailLevel(missionId);
		}
	}

	/// <summary>
	/// 统计自定义的事件
	/// </summary>
	/// <param name="eventId">事件ID,请在管理网站上定义事件信息。</param>
	/// <param name="eventData">属性数组。</param>
	public static void OnEvent(string eventId, Dictionary<string,object> eventData){		
		// Custom events go to TalkingData only.
		try{
			TalkingDataGA.OnEvent(eventId,eventData);	
		}catch(Exception e){
			LogException(e);
		}
	}

	/// <summary>
	/// Charge details held between OnChargeRequest and OnChargeSuccess.
	/// </summary>
	class Order{
		public double cash;
		public string source;
		public string item;
		public int count;
		public double price;
	}

}
