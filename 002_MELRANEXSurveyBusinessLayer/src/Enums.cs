/*
 * Declares the enumerations used by the survey business layer. QuestionType and SurveyType are
 * cast directly from integer database columns and converted back to integers for stored
 * procedures, so their numeric values must match the stored IDs.
 */
namespace MELRANEX.Survey.BusinessLayer
{
    #region Enums

    public enum Gender
    {
        Bayan,Erkek
    }


    public enum QuestionType
    {
        /// <summary>
        /// Values 1, 3 and 4 are stored IDs. Any other stored ID still casts without error into an
        /// unnamed QuestionType value, for example 2.
        /// </summary>
        RadioButton = 1, RadioButtonWOther = 3, TextBox=4
    }

    public enum EducationLevel
    {
        OkurYazarDegil = 0, OkurYazar = 1, Ilkokul = 2, Ortaokul = 3, Lise = 4, Yuksekokul = 5, Universite = 6   
    }

    public enum IncomingWay
    {
        Dogrudan = 0, Sevk = 1
    }

    public enum SocialSecurity
    {
        Memur = 0, EmekliSandigi = 1, SSK = 2, Bagkur = 3, YesilKart = 4, GuvenceYok = 5, Diger = 6
    }

    public enum SurveyType
    {
        Yatakli=0, Poliklinik=1
    }

    #endregion
}
