/*
 * Declares an empty VOData subclass with no fields or parsing of its own.
 */
using UnityEngine;
using LitJson;
public class AthleticsAuctionListTherefreshData : VOData
{
}
