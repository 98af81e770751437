using System.Collections.Generic;
using System;

/// <summary>
/// 共通の型の変換等の式を備えるクラス。
/// </summary>
public class DATABASE
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DATABASE"/> class.
        /// </summary>
        public DATABASE ()
        {
        }

        /// <summary>
        /// Objectをboolに変換。
        /// </summary>
        /// <returns>変換結果。</returns>
        /// <param name="obj">変換するObject型。</param>
        public bool toBool (object obj)
        {       
            return bool.Parse (obj.ToString ());
        }


        /// <summary>
        /// Int型に変換した値でのboolを取得。
        /// </summary>
        /// <returns></returns>
        public bool toBoolFromInt(object obj)
        {
            return (int.Parse(obj.ToString()) != 0);
        }


        /// <summary>
        /// Objectをintに変換。
        /// </summary>
        /// <returns>変換結果。</returns>
        /// <param name="obj">変換するObject型。</param>
        public int toInt (object obj)
        {       
            return int.Parse (obj.ToString ());
        }
        
        /// <summary>
        /// Objectをfloatに変換。
        /// </summary>
        /// <returns>変換結果。</returns>
        /// <param name="obj">変換するObject型。</param>
        public float toFloat (object obj)
        {       
            return float.Parse (obj.ToString ());
        }

        /// <summary>
        /// Objectをstringに変換。
        /// </summary>
        /// <returns>変換結果。</returns>
        /// <param name="obj">変換するObject型。</param>
        public string toString (object obj)
        {
            return (obj == null) ? string.Empty : obj.ToString();
        }

        /// <summary>
        /// Objectをstring配列に変換。
        /// </summary>
        /// <returns>変換結果。</returns>
        /// <param name="obj">変換するObject型。</param>
        public string[] toStringArray(object obj)
        {
            return obj.ToString().Split(',');
        }

        /// <summary>
        /// Objectをint配列に変換。
        /// </summary>
        /// <returns>変換結果。</returns>
        /// <param name="obj">変換するObject型。</param>
        public int[] toIntArray(object obj)
        {
            string[] array = obj.ToString().Split(',');
            List<int> retArray = new List<int>();
            foreach (string str in array)
            {
                retArray.Add(int.Parse(str));
            }
            return retArray.ToArray();
        }

        /// <summary>
        /// Objectをfloat配列に変換。
        /// </summary>
        /// <returns>変換結果。</returns>
        /// <param name="obj">変換するObject型。</param>
        public float[] toFloatArray(object obj)
        {
            string[] array = obj.ToString().Split(',');
            List<float> retArray = new List<float>();
            foreach (string str in array)
            {
                retArray.Add(float.Parse(str));
            }
            return retArray.ToArray();
        }
    }
