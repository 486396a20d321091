/*
 * String constants that name the keys of a JSON request body, so callers refer to each key through
 * one symbol instead of repeating the literal. The class holds no state and no methods. Changing a
 * value here renames that key for every caller that uses the constant.
 */
using System;
using JsonFx.Json;

namespace Cross.WebService
{
    /// <summary>
    /// JsonObjectに設定する項目名一覧クラス
    /// </summary>
    public class Post
    {
        public const string DeviceId = "deviceId";
        public const string CountryCode = "countryCode";
        public const string UserName = "userName";
        public const string AppVer = "appVer";
        public const string Model = "model";
        /// <summary>
        /// StageId and StageVer match the stageId and stageVer fields that StagePlayStatus keeps
        /// for each play.
        /// </summary>
        public const string StageId = "stageId";
        public const string StageVer = "stageVer";
        public const string PlayTime = "playTime";
        public const string ResultType = "resultType";
        public const string Type = "type";
        /// <summary>
        /// Three generic text slots, string01 to string03, with a two-digit zero-padded suffix.
        /// </summary>
        public const string String01 = "string01";
        public const string String02 = "string02";
        public const string String03 = "string03";
        /// <summary>
        /// Thirty generic integer slots, int01 to int30. The zero padding means a key is written
        /// int01, never int1, when adding or matching keys. The spellings line up with the int03 to
        /// int30 parameter names in StagePlayStatus.
        /// </summary>
        public const string Int01 = "int01";
        public const string Int02 = "int02";
        public const string Int03 = "int03";
        public const string Int04 = "int04";
        public const string Int05 = "int05";
        public const string Int06 = "int06";
        public const string Int07 = "int07";
        public const string Int08 = "int08";
        public const string Int09 = "int09";
        public const string Int10 = "int10";
        public const string Int11 = "int11";
        public const string Int12 = "int12";
        public const string Int13 = "int13";
        public const string Int14 = "int14";
        public const string Int15 = "int15";
        public const string Int16 = "int16";
        public const string Int17 = "int17";
        public const string Int18 = "int18";
        public const string Int19 = "int19";
        public const string Int20 = "int20";
        public const string Int21 = "int21";
        public const string Int22 = "int22";
        public const string Int23 = "int23";
        public const string Int24 = "int24";
        public const string Int25 = "int25";
        public const string Int26 = "int26";
        public const string Int27 = "int27";
        public const string Int28 = "int28";
        public const string Int29 = "int29";
        public const string Int30 = "int30";
    }
}
