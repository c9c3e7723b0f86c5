using UnityEngine;



//どのカメラを有効にするか
public static class LAYERDefine
{
    //0～31まであります
    public enum emLayerID : byte
    {
        /// <summary>
        /// Unity layer numbers from 0 to 31; each member picks which camera draws the element.
        /// </summary>
        First = 8,	//Use PopupPicture
        UI    = 15,

        Dialog   = 16, //ダイアログ
        Loading  = 30, //ローディング時のカメラ  
        /// <summary>
        /// MAX follows Loading, so it is 31.
        /// </summary>
        MAX,

        /// <summary>
        /// Num is the layer count, 32.
        /// </summary>
        Num = 32,
    };
}
