//One line an NPC can say
[System.Serializable]
public class Msj
{
    public enum BackgroundType { Normal, Think, Shout }
    public string Texto;
    public int Prioridad;
    public BackgroundType backgroundType;
}
