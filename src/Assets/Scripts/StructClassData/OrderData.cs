/*
 * Flat value record of one order: id, number, time, total, payment, state, way and note, two image
 * paths, and the customer's name, phone and address, all kept as strings. ToString returns
 * OrderId.
 */
using UnityEngine;

public struct OrderData {
    public string OrderId;
    public string OrderNumber;
    public string OrderTime;
    public string OrderTotal;
    public string OrderPay;
    public string OrderState;
    public string OrderWay;
    public string OrderNote;
    public string OrderMinImage;
    public string OrderBigImage;
    public string CustomerName;
    public string CustomerPhone;
    public string CustomerAddress;
    /// <summary>
    /// The thirteen parameters are assigned in the same order as the fields are declared.
    /// </summary>
    public OrderData(string _id,string _number, string _time,  string _total, string _pay, string _state, string _way,string _note, string _minimage, string _bigimage,string _cname, string _cphone ,string _caddress)
    {
        OrderId = _id;
        OrderNumber = _number;
        OrderTime = _time;
        OrderTotal = _total;
        OrderPay = _pay;
        OrderState = _state;
        OrderWay = _way;
        OrderNote = _note;
        OrderMinImage = _minimage;
        OrderBigImage = _bigimage;
        CustomerName = _cname;
        CustomerPhone = _cphone;
        CustomerAddress = _caddress;
    }
    public override string ToString()
    {
        return OrderId;
    }
}
