// Stand-in for the game's Assembly-CSharp, namespace RimWorld; see Verse.cs.
using System.Collections.Generic;
using Verse;

namespace RimWorld;

public enum Passion { None, Minor, Major }
public class Faction { public static readonly Faction OfPlayer = new(); public override string ToString() => "Player"; }
/// <summary>
/// Parent is a plain string in this stub; in RimWorld PawnRelationDefOf.Parent is a PawnRelationDef
/// field filled when defs load.
/// </summary>
public static class PawnRelationDefOf { public const string Parent = "Parent"; }

public class Recipe_Surgery
{
    public virtual void ApplyOnPawn(Pawn pawn, BodyPartRecord part, Pawn billDoer, List<Thing> ingredients, Bill bill) { }
}
