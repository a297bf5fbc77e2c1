/*
 * Unity component that holds an integer ID and a string Path and has no behaviour of its own.
 */
using UnityEngine;

public class ChunkField : MonoBehaviour
{
    public int ID;
    public string Path;


}
