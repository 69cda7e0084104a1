using System;

//Fields every server answer carries
[Serializable]
public class APIBaseData
{
    public bool success;
}
