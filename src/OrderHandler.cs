/*
 * Keeps a queue of cargo orders shown as tags. A repeating invoke adds a new order every 11
 * seconds, up to seven. When a launched rocket climbs high enough, it calls CheckOrder, which
 * compares the rocket's cargo with the oldest order. A full match pays out and updates the
 * records, and the oldest order is then removed in either case while the rest slide along to fill
 * its place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OrderHandler : MonoBehaviour
{
    public OrderTag orderPrefab;
    public Transform newOrderPos, activeOrderPos;
    public Texture[] cargoIcons;

    GameManager gm;
    List<OrderTag> orders;
    int ordersFufilled = 0;

    public OrderTag activeOrder
    {
        // Index 0 is the oldest order; null while no order is pending.
        get { return orders.Count > 0 ? orders[0] : null; }
    }
    public OrderTag newestOrder
    {
        // This is read only right after Add, so the list is never empty here.
        get { return orders[orders.Count - 1]; }
    }

    // Use this for initialization
    void Start()
    {
        orders = new List<OrderTag>();
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        InvokeRepeating("SpawnNewOrder", 1f, 11f);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void SpawnNewOrder()
    {
        // The cap stops new orders while seven tags are queued, which matches the banner slots
        // described.
        if (orders.Count < 7) // number of banners in scene (5 + 1 new + 1 hidden)
        {
            orders.Add(Instantiate(orderPrefab, newOrderPos.position, Quaternion.identity) as OrderTag);
            // Each order stands 2 units further left by its queue position; the third order sits 4
            // units left of activeOrderPos.
            newestOrder.dest = activeOrderPos.position + Vector3.left * 2 * (orders.Count - 1);
            newestOrder.oh = this;
        }
    }

    public void CheckOrder()
    {
        if (activeOrder == null) // no order pending: nothing to check or clear
            return;
        Debug.Log("OH. checking order..." + gm.activeRocket.GetComponentsInChildren<Cargo>().Length);
        // Each cargo piece counts against part1 first and only otherwise against part2, so if both
        // indices are equal all matches go to part1. Extra matching cargo takes a quantity below
        // zero.
        foreach (Cargo c in gm.activeRocket.GetComponentsInChildren<Cargo>())
        {
            Debug.Log("OH. Comparing " + (int)c.type + "-" + c.type + " with " + activeOrder.part1index + " and " + activeOrder.part2index);
            if ((int)c.type == activeOrder.part1index)
            {
                Debug.Log("OH. found a part 1");
                activeOrder.part1quantity--;
            }
            else if ((int)c.type == activeOrder.part2index)
            {
                Debug.Log("OH. found a part 2");
                activeOrder.part2quantity--;
            }
            else
                Debug.Log("OH. No match found");
        }

        // The order passes only if both counts land on exactly zero.
        if (activeOrder.part1quantity == 0 && activeOrder.part2quantity == 0)
        {
            Debug.Log("OH. all parts accounted for!");
            MessageText.Set("Order fulfiled");
            // Each later Set replaces the earlier message, so a new record is shown instead of
            // "Order fulfiled".
            if (Stats.SetMostMissions(++ordersFufilled))
                MessageText.Set("New orders record: " + ordersFufilled);
            // Random.Range with ints excludes the maximum, so the reward is 15,000 to 24,000 in
            // steps of 1,000.
            gm.wallet += UnityEngine.Random.Range(15, 25) * 1000;
            if (Stats.SetTopWallet(gm.wallet))
                MessageText.Set("New wallet record: $" + gm.wallet);
        }
        else
            Debug.Log("OH. not all parts found - order failed");
        Debug.Log("OH. ...end order check.");
        // The order is removed whether it passed or failed.
        ClearOrder();
    }

    void ClearOrder()
    {
        if (activeOrder != null)
        {
            // The tag slides 20 units right and is deleted 2 seconds later, which gives it time to
            // move away.
            activeOrder.dest = activeOrderPos.position + Vector3.right * 20;
            activeOrder.Invoke("Delete", 2f);
            orders.RemoveAt(0);
            foreach (OrderTag order in orders)
            {
                // Each remaining tag moves one 2-unit slot toward the front, matching its new
                // index.
                order.dest += Vector3.right * 2;
            }
        }
    }
}
