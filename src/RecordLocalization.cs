/*
 * Finds display strings by key in a built-in table of English and Russian texts. getStringLoc
 * tries an exact key or English match, then strsHardcoded, then a case-insensitive match re-cased
 * to the request's casing. As a last resort it returns the key itself in both languages. One
 * shared instance, built on the first lookup, serves every call.
 */
using System;
using UnityEngine;
using System.Text;
[System.Serializable]
public class RecordLocalization : XMLStoreClass
{
	/// <summary>
	/// Created by the first getStringLoc call and reused afterwards.
	/// </summary>
	private static RecordLocalization record;
	/// <summary>
	/// Entries are searched in order and the first match wins, so for the repeated key txt_for the
	/// earlier entry is used. In these entries the en and ru texts are identical.
	/// </summary>
	private StringLocalized[] strs = new StringLocalized[] {
				new StringLocalized () {key = "txt_for", en = "对于", ru = "对于"},
				new StringLocalized () {key = "for", en = "对于", ru = "对于"},
				
				new StringLocalized () {key = "cost", en = "价格", ru = "价格"},
				new StringLocalized () {key = "time", en = "时间", ru = "时间"},
				new StringLocalized () {key = "mistakes", en = "错误", ru = "错误"},
				new StringLocalized () {key = "missed", en = "跳过", ru = "跳过"},
				new StringLocalized () {key = "min", en = "最小", ru = "最小"},
				new StringLocalized () {key = "sec", en = "秒", ru = "秒"},
				new StringLocalized () {key = "no", en = "不", ru = "不"},
				new StringLocalized () {key = "locked", en = "锁定", ru = "锁定"},
				new StringLocalized () {key = "full-version", en = "完全\n版本\n仅限", ru = "完全\n版本\n仅限"},
				new StringLocalized () {key = "missing-coins", en = "你丢了硬币", ru = "你丢了硬币"},
				new StringLocalized () {key = "txt_coins_about", en = "硬币是用来买武器的货币", ru = "硬币是用来买武器的货币"},
				new StringLocalized () {key = "txt_buy_coins", en = "买硬币", ru = "买硬币"},
				new StringLocalized () {key = "txt_money_receive", en = "你收到了", ru = "你收到了"},
				new StringLocalized () {key = "txt_purchase_failed", en = "获取失败！", ru = "获取失败！"},
				new StringLocalized () {key = "txt_error", en = "错误！", ru = "错误！"},

	    new StringLocalized () {key = "ID_EXTERMS_BANG", en = "大爆炸", ru = "大爆炸"},
	    new StringLocalized () {key = "ID_EXTERMS_QUAKE", en = "雷电", ru = "雷电"},
	    new StringLocalized () {key = "ID_EXTERMS_ASTEROID", en = "行星撞击", ru = "行星撞击"},

		new StringLocalized () {key = "ID_EXTERMS_BANG-about",
	    	en = "最多燃烧95%的变种\n只需3秒钟",
	    	ru = "最多燃烧95%的变种\n只需3秒钟"},
	    new StringLocalized () {key = "ID_EXTERMS_QUAKE-about",
	    	en = "在10秒内杀死85%的变种人",
	    	ru = "在10秒内杀死85%的变种人"},
	    new StringLocalized () {key = "ID_EXTERMS_ASTEROID-about",
	    	en = "在1秒内销毁1-3个生成",
	    	ru = "在1秒内销毁1-3个生成"},

		new StringLocalized () {key = "txt_daily_task", en = "日常任务", ru = "日常任务"},
		new StringLocalized () {key = "txt_daily_task_info", en = "在其中一个城市变种人建了一家银行！找到并摧毁它！", ru = "在其中一个城市变种人建了一家银行！找到并摧毁它！"},
		new StringLocalized () {key = "txt_sinners", en = "突变体", ru = "突变体"},
		new StringLocalized () {key = "txt_collected", en = "被杀死的", ru = "被杀死的"},
		new StringLocalized () {key = "txt_ready", en = "准备", ru = "准备"},
	    new StringLocalized () {key="txt_close", en = "关闭", ru = "关闭"},

		new StringLocalized () {key = "txt_required_mutants", en = "（所需负荷百分比）", ru = "（所需负荷百分比）"},
		new StringLocalized () {key = "txt_to_open_this_city", en = "打开这座城市\n缺乏\n% 突变体\n", ru = "打开这座城市\n缺乏\n% 突变体\n"},
		new StringLocalized () {key = "txt_destroy_to_open", en = "打开\n我们必须摧毁城市。\n%", ru = "打开\n我们必须摧毁城市。\n%"},
		new StringLocalized () {key = "txt_again", en = "再试一次", ru = "再试一次"},
		new StringLocalized () {key = "txt_min.", en = "分.", ru = "分."},
		new StringLocalized () {key = "txt_h.", en = "小时.", ru = "小时."},
	    new StringLocalized () {key = "txt_destroy", en = "开始", ru = "开始"},
	    new StringLocalized () {key = "txt_destroyed", en = "摧毁", ru = "摧毁"},
	    new StringLocalized () {key = "txt_kill_them", en = "收集它们\n百分比 %", ru = "收集它们\n百分比 %"},
		new StringLocalized () {key="txt_take", en = "领取", ru = "领取"},

	    new StringLocalized () {key = "txt_congratulations", en = "祝贺你！", ru = "祝贺你！"},
	    new StringLocalized () {key = "txt_award_info", en = "为了你的军事成就，感激人类用武器奖励你！", ru = "为了你的军事成就，感激人类用武器奖励你！"},
	    new StringLocalized () {key = "txt_for", en = "对于", ru = "对于"},
		new StringLocalized () {key = "TXT_CONTINUE", en = "继续", ru = "继续"},
		new StringLocalized () {key = "txt_after_ads", en = "广告后视频", ru = "广告后视频"},
		new StringLocalized () {key = "TXT_BUY", en = "免费获取", ru = "免费获取"},
		new StringLocalized () {key = "txt_full_version_a", en = "完整版本", ru = "完整版本"},

		new StringLocalized () {key = "TXT_RESTORE", en = "恢复购买", ru = "恢复购买"},
		new StringLocalized () {key = "txt_award", en = "奖", ru = "奖"},
		new StringLocalized () {key = "TXT_WIN", en = "令人惊叹的！", ru = "令人惊叹的！"},
		new StringLocalized () {key = "TXT_ATTANTION", en = "攻击!", ru = "攻击!"},
		new StringLocalized () {key = "txt_exterms_over", en = "灭虫器结束了！", ru = "灭虫器结束了！"},
	    new StringLocalized () {key = "txt_must_purchase", en = "您应该购买完整版本才能继续！", ru = "您应该购买完整版本才能继续！"},
	    
		new StringLocalized () {key = "txt_please_purchase", en = "请记住，购买完整版不仅可以访问所有资源，还可以奖励开发人员的工作成果。\n谢谢。", ru = "请记住，购买完整版不仅可以访问所有资源，还可以奖励开发人员的工作成果。\n谢谢。"},
	    
	    new StringLocalized () {key = "txt_intro", en = "地球母亲被一种危险的病毒感染了。所有城市的居民都把愤怒的变种人交出来了！清除星球上的感染！消灭受感染的城市！", ru = "地球母亲被一种危险的病毒感染了。所有城市的居民都把愤怒的变种人交出来了！清除星球上的感染！消灭受感染的城市！"},

		new StringLocalized () {key = "txt_loading", en = "加载中...", ru = "加载中..."},
		new StringLocalized () {key = "txt_turn", en = "请打开你的设备！", ru = "请打开你的设备！"},
		new StringLocalized () {key = "txt_init", en = "初始化...", ru = "初始化..."},
    };
	private string FileName ()
	{
		return "0-localizations.xml";
	}

	private StringLocalized[] strsHardcoded;

	/// <summary>
	/// Copies key's casing onto str. An all-upper key upper-cases str and an all-lower key
	/// lower-cases it. A key whose first character is upper and second is not capitalises each
	/// space-separated word: key "Txt_Buy" turns "buy coins" into "Buy Coins". Any other key leaves
	/// str unchanged.
	/// </summary>
	private static string ChangeRegister (string key, string str)
	{
		// global condition
		if (key.Equals (key.ToUpper ())) {
			return str.ToUpper ();
		}
		if (key.Equals (key.ToLower ())) {
			return str.ToLower ();
		}
		
		// each word
		if (key [0].ToString ().ToUpper () == key [0].ToString ()
		    && key [1].ToString ().ToUpper () != key [1].ToString ()) {
			StringBuilder sb = new StringBuilder ();
			var strs = str.Split (' ');
			for (int i=0; i < strs.Length; i++) {
				if (i > 0) {
					sb.Append (" ");
				}
				string w = strs [i];
				// Each word is lower-cased and then its first character upper-cased, so "bUY"
				// becomes "Buy".
				w = w.ToLower ();
				char c = w [0];
				w = w.Remove (0, 1);
				w = w.Insert (0, c.ToString ().ToUpper ());
				sb.Append (w);
			}
			return sb.ToString ();
		}
		return str;
	}

	public static StringLocalized getStringLoc (string strKey)
	{
		if (record == null) {
			record = new RecordLocalization ();
		}
		// Exact, case-sensitive pass. A match on either the key or the English text returns the
		// stored entry itself.
		if (record.strs != null) {
			foreach (StringLocalized item in record.strs) {
				if (item.key == strKey || item.en == strKey) {
					return item;
				}
			}
		}
		if (record.strsHardcoded != null) {
			foreach (StringLocalized item in record.strsHardcoded) {
				if (item.key == strKey || item.en == strKey) {
					return item;
				}
			}
		}
		// Looser pass: both sides are lower-cased, or the stored key or English text is
		// upper-cased against the request. Example: "COST" matches the entry "cost", and both
		// texts come back upper-cased. The new entry is not stored, so the search repeats on each
		// call.
		foreach (StringLocalized item in record.strs) {
			if (item.key.ToLower () == strKey.ToLower () || item.en.ToLower () == strKey.ToLower ()
			    || item.key.ToUpper () == strKey || item.en.ToUpper () == strKey) {
				var en = ChangeRegister (strKey, item.en);
				var ru = ChangeRegister (strKey, item.ru);
				StringLocalized newStr = new StringLocalized () { key = strKey, en = en, ru = ru};
				Debug.Log (newStr.ToString ());
				return newStr;
			}
		}
		// With no match anywhere, the key is shown as the text in both languages.
		return new StringLocalized () { key = strKey, en = strKey, ru = strKey};
	}
}
