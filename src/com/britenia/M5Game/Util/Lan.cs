using System.Collections.Generic;
using System.Reflection;
using LitJson;
using UnityEngine;

namespace com.britenia.M5Game.Util
{
    /// <summary>
    /// 多语言转换类
    /// </summary>
    public sealed class Lan
    {
        /// <summary>
        /// 静态实例
        /// </summary>
        private static Lan _instance;

        private Lan() {
        }

		public static Lan instance() {
			if(null == _instance)
				_instance = new Lan();
			return _instance;
		}

        /// <summary>
        /// 设置语言
        /// </summary>
        /// <param name="lanText">json格式语言</param>
        public void setLanData(string lanText) {
			// Replaces the whole language table and clears _cache, so keys already looked
			// up are read again from the new language.
			_lans = JsonMapper.ToObject(lanText);
			_cache.Clear();
        }

        /// <summary>
        /// 根据KEY，返回对应的语言
        /// </summary>
        /// <param name="key">查询的语言Key</param>
        /// <param name="list">替换对应的内容</param>
        public string getLan(string key, params object[] list) {
            //得到语言值
            string value = _getLan(key);

            //替换
            if (list.Length > 0)
                value = string.Format(value, list);
            return value;
        }
		/// <summary>
		/// 根据KEY，返回对应的语言
		/// </summary>
		public string getLanWithDic(string key, object o)
		{
			//得到语言值
			string value = _getLan(key);
			
			//替换 用字段名匹配
			PropertyInfo[] ps = o.GetType().GetProperties();
			// Each public property replaces every "{Name}" occurrence with its value's ToString();
			// a null property value throws here.
			foreach (PropertyInfo p in ps) {
					string _key = "{" + p.Name + "}";
					value = value.Replace(_key, p.GetValue(o, null).ToString());
			}
			
			
			// Public fields go through the same pass after properties, so a field and a property
			// with the same name cannot both fill one placeholder.
			FieldInfo[] fs = o.GetType().GetFields();
			foreach (FieldInfo f in fs) {
					string _key = "{" + f.Name + "}";
					value = value.Replace(_key, f.GetValue(o).ToString());
			}
			return value;
		}

		/// <summary>
		/// 返回值
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		private string _getLan(string key){
			// Before setLanData has run, the key itself is returned as the text.
			if( _lans == null )
			{
                UnityEngine.Debug.LogError("使用前，请先通过installLan()初始化多语言数据");
                return key;
			}

			//值
			string value = key;

			// A cache hit skips the JSON walk, so a key costs one dotted-path walk per loaded
			// table.
			if( _cache.ContainsKey( key ) )
			{
				value = _cache[ key ];
			}
			else
			{
				//KEY值
				string[] keys = key.Split('.');

				//语言
				JsonData lan = _lans;

				//遍历key所在的组
				foreach( string _k in keys )
				{
					//判断是否有此类组
					if(lan != null) {
						// "ui.title" walks _lans["ui"]["title"]; once a step gives null the
						// remaining parts are skipped.
						lan = lan.Contains( _k ) ? lan[ _k ] : null;
					}
				}

				//赋值
				value = lan != null ? lan.ToString() : key;

				//缓存
				_cache.Add( key, value );
			}

			return value;
		}

		//语言
		private JsonData _lans;
		//映射缓存的内容
		private Dictionary<string, string> _cache = new Dictionary<string, string>();
    }
}
