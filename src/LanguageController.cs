/// <summary>
/// Keeps a global English flag; toggleLanguage flips it, then passes the new value to any
/// OnLanguageChanged subscribers.
/// </summary>
static public class LanguageController
{
    static private bool isEN = true;
    static public bool isEnglish { set{ isEN = value; } get{return isEN;} }



    public delegate void LanguageControllerEvent< T >(T param);
    static public LanguageControllerEvent< bool > OnLanguageChanged;




    static public void toggleLanguage()
    {
        isEnglish = !isEnglish;

        if(OnLanguageChanged != null) OnLanguageChanged(isEnglish);
    }
}
