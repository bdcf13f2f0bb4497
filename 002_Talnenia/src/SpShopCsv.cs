/*
 * Shop row type that adds nothing to its raw base class.
 */
using UnityEngine;

public class SpShopCsv : SpShopCsvRaw {
}
