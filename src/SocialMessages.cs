/*
 * An asset created from the Assets menu that holds a list of message strings.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu()]
public class SocialMessages : ScriptableObject
{
    public List<string> messages=new List<string>();

    void Start()
    {

    }

    void Update()
    {
        
    }
}
