/*
 * An empty VOData subclass that adds no fields or parsing.
 */
using UnityEngine;
using LitJson;

public class SActivityDataVO : VOData  {

}
