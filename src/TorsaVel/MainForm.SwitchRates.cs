/*
 * Rebuilds every rate picker on the main form for the current rate date, mode and account type:
 * the mail-piece icons, the eight rate collections, the context submenus, the quick-stamp buttons
 * and both mail-piece combo boxes. PostageRateDateTime is compared with the RateDll cut-off dates
 * to add, drop or relabel rows. CurrentMode adds Blank rows and CurrentAccountType adds Make Your
 * Own rows. Icons are loaded first, then collections, submenus and quick-stamp rates, and only
 * then are the combo boxes filled and button captions read. Every list is cleared or replaced
 * before refilling, so repeated calls do not stack duplicates.
 */
using System;
using System.Timers;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Web;
using System.Windows.Forms;
using Microsoft.Win32;
using NLog;

namespace TorsaVel
{
    public partial class MainForm : Form
    {
        // DYMO Stamps and Services specific user interface code
        #region  User Interface Functionality

        private void SwitchRates()
        {
            // The executing assembly is kept in the _assembly field because the quick-stamp button
            // images near the end of this method are read from its manifest resources through that
            // field.
            _assembly = Assembly.GetExecutingAssembly();

            // Clearing first lets this method run again without growing the list. The eight blank
            // 32 by 32 bitmaps added next create slots 0 to 7, so the indexed assignments further
            // down are always in range, even when an icon fails to load.
            MailPieceImageList.Images.Clear();
            // One variable is reused for every submenu entry built below. Each entry is a new
            // instance assigned to it just before it is wired up and added, so no two menu
            // positions share an item.
            PostageValueToolStripMenuItem MenuItem;

            // add 8 blank icons to start
            Image DefaultImage = new Bitmap(32, 32);
            // The same blank bitmap is added eight times. Each slot keeps a blank icon until its
            // own try block below replaces it, so a slot whose image cannot be loaded still shows
            // an empty square of the right size.
            MailPieceImageList.Images.Add(DefaultImage);
            MailPieceImageList.Images.Add(DefaultImage);
            MailPieceImageList.Images.Add(DefaultImage);
            MailPieceImageList.Images.Add(DefaultImage);
            MailPieceImageList.Images.Add(DefaultImage);
            MailPieceImageList.Images.Add(DefaultImage);
            MailPieceImageList.Images.Add(DefaultImage);
            MailPieceImageList.Images.Add(DefaultImage);

            // Each icon has its own try block, so a resource that cannot be found or read leaves
            // only that one slot blank and the rate collections are still built. The catch is
            // empty, so such a failure is not reported or logged anywhere.
            try
            {
                // Bitmap(Type, string) finds the embedded resource by prefixing the name with the
                // namespace of MainForm and reading it from that type's assembly. The loaded image
                // is then scaled to 32 by 32 into a new bitmap, which replaces slot 0, the index
                // later given to the letter collection.
                DefaultImage = new Bitmap(typeof(MainForm), "popup_envelope.png");
                MailPieceImageList.Images[0] = new Bitmap(DefaultImage, new Size(32, 32));
            }
            catch
            {
            }

            try
            {
                // Slot 1 receives the flat icon; 1 is the index the large envelope collection is
                // created with further down.
                DefaultImage = new Bitmap(typeof(MainForm), "popup_flat.png");
                MailPieceImageList.Images[1] = new Bitmap(DefaultImage, new Size(32, 32));
            }
            catch
            {
            }

            try
            {
                // Slot 2 receives the package icon; 2 is the index the package collection is
                // created with.
                DefaultImage = new Bitmap(typeof(MainForm), "popup_package.png");
                MailPieceImageList.Images[2] = new Bitmap(DefaultImage, new Size(32, 32));
            }
            catch
            {
            }

            try
            {
                // Slot 3 receives the postcard icon; 3 is the index the postcard collection is
                // created with.
                DefaultImage = new Bitmap(typeof(MainForm), "popup_postcard.png");
                MailPieceImageList.Images[3] = new Bitmap(DefaultImage, new Size(32, 32));
            }
            catch
            {
            }

            try
            {
                // Slot 4 receives the flat-rate envelope icon. Unlike slot 5, it always loads the
                // combined Priority and Express image, since the envelope collection keeps its
                // Express rows at every rate date.
                DefaultImage = new Bitmap(typeof(MainForm), "popup_flatrateenvelope_PM_EM.png");
                MailPieceImageList.Images[4] = new Bitmap(DefaultImage, new Size(32, 32));
            }
            catch
            {
            }

            try
            {
                // The medium box icon follows the same Jan2016 cut-off that later drops the
                // Express medium box rows and hides its submenu: before that date the combined
                // image is loaded, from it onward the Priority-only one.
                if (PostageRateDateTime < RateDll.PostageRateJan2016)
                {
                    DefaultImage = new Bitmap(typeof(MainForm), "popup_flatratebox_PM_EM.png");
                }
                else
                {
                    DefaultImage = new Bitmap(typeof(MainForm), "popup_flatratebox_PM.png");
                }
                // Whichever image was chosen is scaled into slot 5, the index the medium box
                // collection uses; if the chosen load throws, slot 5 stays blank.
                MailPieceImageList.Images[5] = new Bitmap(DefaultImage, new Size(32, 32));
            }
            catch
            {
            }

            try
            {
                // Slot 6 receives the large flat-rate box icon and is the index passed for the
                // large box collection.
                DefaultImage = new Bitmap(typeof(MainForm), "popup_largeflatratebox.png");
                MailPieceImageList.Images[6] = new Bitmap(DefaultImage, new Size(32, 32));
            }
            catch
            {
            }

            try
            {
                // Slot 7 receives the small flat-rate box icon. The small box collection passes 7,
                // and it is listed before the medium and large boxes in the combo boxes, so list
                // position and icon slot differ here.
                DefaultImage = new Bitmap(typeof(MainForm), "popup_smallflatratebox.png");
                MailPieceImageList.Images[7] = new Bitmap(DefaultImage, new Size(32, 32));
            }
            catch
            {
            }

            #region Update the Rate Menus
            // POSTCARD

            RateCollection_Postcard = new ImageComboBoxItem(3, "Postcard", "Maximum size 4 ¼\" x 6\"", new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular), new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular), 0);

            // if the user is coming from a sheetstamp with a blank rate, add that as the first menu item.
            if (CurrentMode == SHEETSTAMPS_356_2)
            {
                // A Blank row is added only in the SHEETSTAMPS_356_2 mode. It is added before
                // every other row, so it is the top entry. It carries MailService.None, weight 0
                // and a fixed 0.00m amount instead of a meter type and rate date. The same row
                // opens each of the eight collections.
                RateCollection_Postcard.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.None, Shape.Card, 0, "Blank", 0.00m), false, true));
            }

            // Heading rows such as this one pass false as the first flag and the priced rows under
            // them pass true. A heading is built with the same service, shape, weight, meter type
            // and rate date as its first priced row, differing only in label.
            RateCollection_Postcard.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.Postcard, Shape.Card, 10, "Postcard", PostageAccount.MeterType, PostageRateDateTime), false, false));

            // The second flag on this row is the Jan2013 test itself. For example, with a rate
            // date before Jan2013 it is true and the Canada/Mexico and All Others rows follow.
            // From Jan2013 it is false and a single International Postcard row follows instead.
            RateCollection_Postcard.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.Postcard, Shape.Card, 10, "Postcard ()", PostageAccount.MeterType, PostageRateDateTime), true, (PostageRateDateTime < RateDll.PostageRateJan2013)));

            if (PostageRateDateTime < RateDll.PostageRateJan2013)
            {
                // Before Jan2013 the international postcard is split in two rows. The
                // Canada/Mexico row passes destination code "CA" and the All Others row passes
                // "FR", both through the overload that adds a destination code.
                RateCollection_Postcard.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.FirstClassMailInternational, Shape.Card, 10, "Canada/Mexico ()", "CA", PostageAccount.MeterType, PostageRateDateTime), true, false));
                // The second flag here is true only when CurrentAccountType is
                // ACCOUNT_TYPE_NOT_DYMO, which is exactly when a Make Your Own row is appended
                // after it. Several collections close their last priced row with this same test.
                RateCollection_Postcard.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.FirstClassMailInternational, Shape.Card, 10, "All Others ()", "FR", PostageAccount.MeterType, PostageRateDateTime), true, CurrentAccountType == ACCOUNT_TYPE_NOT_DYMO));
            }
            else
            {
                // From Jan2013 one International Postcard row replaces the two, still passing
                // "CA". The submenu section further down applies the same Jan2013 test, so the
                // menu and this collection change together.
                RateCollection_Postcard.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.FirstClassMailInternational, Shape.Card, 10, "International Postcard ()", "CA", PostageAccount.MeterType, PostageRateDateTime), true, CurrentAccountType == ACCOUNT_TYPE_NOT_DYMO));
            }

            // add "Make Your Own" if the user is able to make custom stamp images
            if (CurrentAccountType == ACCOUNT_TYPE_NOT_DYMO)
            {
                // Make Your Own uses the five-argument row constructor, whose last flag is true
                // only on these rows. Its rate has a 0.00m amount with a trailing true. Every
                // collection, including letters, envelopes, packages and boxes, reuses
                // MailService.Postcard with Shape.Card for it. It is appended last, after every
                // priced row.
                RateCollection_Postcard.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.Postcard, Shape.Card, 0, "Make Your Own...", 0.00m, true), false, false, false, true));
            }


            // FIRST-CLASS LETTER

            RateCollection_Letter = new ImageComboBoxItem(0, "Letter Envelope", "Maximum size 6 ⅛\" x 11 ½\"", new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular), new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular), 0);

            // if the user is coming from a sheetstamp with a blank rate, add that as the first menu item.
            if (CurrentMode == SHEETSTAMPS_356_2)
            {
                RateCollection_Letter.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.None, Shape.Card, 0, "Blank", 0.00m), false, true));
            }

            // Letter rows pass the weight at ten units per labelled ounce: 10 for 1 oz., 20 for 2
            // oz., 30 for 3 oz. and 35 for 3.5 oz. Any new row should keep its label and weight in
            // step, since both are given separately.
            RateCollection_Letter.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Letter, 10, "First-Class", PostageAccount.MeterType,PostageRateDateTime), false, false));
            RateCollection_Letter.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Letter, 10, "1 oz. ()", PostageAccount.MeterType, PostageRateDateTime), true, false));
            // The extra false before the meter type selects a different PostageRate overload for
            // the oversized letter. Service, shape and weight are the same as the 1 oz. row above.
            // The matching submenu item passes the same false.
            RateCollection_Letter.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Letter, 10, "1 oz. oversized ()", false, PostageAccount.MeterType,PostageRateDateTime), true, false));
            RateCollection_Letter.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Letter, 20, "2 oz. ()", PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_Letter.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Letter, 30, "3 oz. ()", PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_Letter.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Letter, 35, "3.5 oz. ()", PostageAccount.MeterType, PostageRateDateTime), true, (PostageRateDateTime > RateDll.PostageRateJan2017)));

            // Additional Postage switches amount at the Jan2017 cut-off: 0.005m before it and
            // 0.01m from it, with the label stating the same amount. These rows receive the amount
            // directly with a trailing true, and receive neither PostageAccount.MeterType nor
            // PostageRateDateTime.
            if (PostageRateDateTime < RateDll.PostageRateJan2017)
            {
                RateCollection_Letter.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Letter, 10, "Additional Postage ($0.005)", 0.005m, true), true, true));
            }
            else
            {
                RateCollection_Letter.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Letter, 10, "Additional Postage ($0.01)", 0.01m, true), true, true));
            }

            // The international letter heading and its single 1 oz. row both pass destination code
            // "CA". Unlike the submenu, this collection has no Jan2013 split for letters.
            RateCollection_Letter.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.FirstClassMailInternational, Shape.Letter, 10, "First-Class International", "CA", PostageAccount.MeterType, PostageRateDateTime), false, false));
            RateCollection_Letter.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.FirstClassMailInternational, Shape.Letter, 10, "1 oz. ()", "CA", PostageAccount.MeterType, PostageRateDateTime), true, CurrentAccountType == ACCOUNT_TYPE_NOT_DYMO));

            // add "Make Your Own" if the user is able to make custom stamp images
            if (CurrentAccountType == ACCOUNT_TYPE_NOT_DYMO)
            {
                RateCollection_Letter.Add(new PostageValueIndentComboBoxItem( new PostageRate(MailService.Postcard, Shape.Card, 0, "Make Your Own...", 0.00m, true), false, false, false, true));
            }


            // FIRST-CLASS LARGE ENVELOPE

            RateCollection_LargeEnvelope = new ImageComboBoxItem(1, "Large Envelope (Flat)", "Maximum size ¾\" thick, 12\" tall, or 15\" long", new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular), new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular), 0);

            // if the user is coming from a sheetstamp with a blank rate, add that as the first menu item.
            if (CurrentMode == SHEETSTAMPS_356_2)
            {
                RateCollection_LargeEnvelope.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.None, Shape.Card, 0, "Blank", 0.00m), false, true));
            }

            // Large envelopes use Shape.Flat and run in whole-ounce steps from 10 to 130. Only the
            // final 13 oz. domestic row passes true as its second flag, and it is the row directly
            // followed by the international group.
            RateCollection_LargeEnvelope.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Flat, 10, "First-Class", PostageAccount.MeterType, PostageRateDateTime), false, false));
            RateCollection_LargeEnvelope.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Flat, 10, "1 oz. ()", PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_LargeEnvelope.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Flat, 20, "2 oz. ()", PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_LargeEnvelope.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Flat, 30, "3 oz. ()", PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_LargeEnvelope.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Flat, 40, "4 oz. ()", PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_LargeEnvelope.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Flat, 50, "5 oz. ()", PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_LargeEnvelope.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Flat, 60, "6 oz. ()", PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_LargeEnvelope.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Flat, 70, "7 oz. ()", PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_LargeEnvelope.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Flat, 80, "8 oz. ()", PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_LargeEnvelope.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Flat, 90, "9 oz. ()", PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_LargeEnvelope.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Flat, 100, "10 oz. ()", PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_LargeEnvelope.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Flat, 110, "11 oz. ()", PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_LargeEnvelope.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Flat, 120, "12 oz. ()", PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_LargeEnvelope.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Flat, 130, "13 oz. ()", PostageAccount.MeterType,PostageRateDateTime), true, true));
            // The international large envelope group is a heading and one 1 oz. row, both with
            // "CA". The row's second flag again depends on whether a Make Your Own row follows.
            RateCollection_LargeEnvelope.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.FirstClassMailInternational, Shape.Flat, 10, "First-Class International", "CA", PostageAccount.MeterType, PostageRateDateTime), false, false));
            RateCollection_LargeEnvelope.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.FirstClassMailInternational, Shape.Flat, 10, "1 oz. ()", "CA", PostageAccount.MeterType, PostageRateDateTime), true, CurrentAccountType == ACCOUNT_TYPE_NOT_DYMO));

            // add "Make Your Own" if the user is able to make custom stamp images
            if (CurrentAccountType == ACCOUNT_TYPE_NOT_DYMO)
            {
                RateCollection_LargeEnvelope.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.Postcard, Shape.Card, 0, "Make Your Own...", 0.00m, true), false, false, false, true));
            }


            // PACKAGES    

            RateCollection_Package = new ImageComboBoxItem(2, "Package", "Length + girth cannot exceed 108\"", new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular), new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular), 0);

            // if the user is coming from a sheetstamp with a blank rate, add that as the first menu item.
            if (CurrentMode == SHEETSTAMPS_356_2)
            {
                RateCollection_Package.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.None, Shape.Card, 0, "Blank", 0.00m), false, true));
            }

            // Every package row passes DiscountLevel.Retail ahead of the meter type. The matching
            // submenu items pass it too. Weights run from 10 to 130 in ten-unit steps, the same as
            // the large envelope group.
            RateCollection_Package.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Parcel, 10, "First-Class", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime), false, false));
            RateCollection_Package.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Parcel, 10, "1 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_Package.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Parcel, 20, "2 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_Package.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Parcel, 30, "3 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_Package.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Parcel, 40, "4 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_Package.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Parcel, 50, "5 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_Package.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Parcel, 60, "6 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_Package.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Parcel, 70, "7 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_Package.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Parcel, 80, "8 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_Package.Add(new PostageValueIndentComboBoxItem( new PostageRate( MailService.First, Shape.Parcel, 90, "9 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_Package.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Parcel, 100, "10 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_Package.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Parcel, 110, "11 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_Package.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Parcel, 120, "12 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_Package.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Parcel, 130, "13 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime), true, true));

            // The international package group, a heading plus 1 oz. and 2 oz. rows, exists only
            // before Jan2016. From that date the submenu section removes itemPackageIntl from the
            // Package menu, so both lists lose international packages together.
            if (PostageRateDateTime < RateDll.PostageRateJan2016)
            {
                RateCollection_Package.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.FirstClassMailInternational, Shape.Parcel, 10, "First-Class International", "CA", PostageAccount.MeterType, PostageRateDateTime), false, false));
                RateCollection_Package.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.FirstClassMailInternational, Shape.Parcel, 10, "1 oz. ()", "CA", PostageAccount.MeterType, PostageRateDateTime), true, false));
                RateCollection_Package.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.FirstClassMailInternational, Shape.Parcel, 20, "2 oz. ()", "CA", PostageAccount.MeterType, PostageRateDateTime), true, CurrentAccountType == ACCOUNT_TYPE_NOT_DYMO));
            }

            // add "Make Your Own" if the user is able to make custom stamp images
            if (CurrentAccountType == ACCOUNT_TYPE_NOT_DYMO)
            {
                RateCollection_Package.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.Postcard, Shape.Card, 0, "Make Your Own...", 0.00m, true), false, false, false, true));
            }


            // FLAT-RATE ENVELOPES (PRIORITY OR EXPRESS)

            RateCollection_FlatRateEnvelope = new ImageComboBoxItem(4, "Flat Rate Envelope", "For Priority Mail or Priority Mail Express Flat Rate packaging", new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular), new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular), 0);

            // if the user is coming from a sheetstamp with a blank rate, add that as the first menu item.
            if (CurrentMode == SHEETSTAMPS_356_2)
            {
                RateCollection_FlatRateEnvelope.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.None, Shape.Card, 0, "Blank", 0.00m), false, true));
            }

            // The flat-rate envelope collection holds two groups, Priority Mail and Priority Mail
            // Express, each a heading plus a regular and a legal envelope row. All pass weight
            // 160. The legal rows use their own MailService and Shape values rather than a
            // different weight.
            RateCollection_FlatRateEnvelope.Add( new PostageValueIndentComboBoxItem(new PostageRate(MailService.PriorityFlatRateEnvelope, Shape.FlatRateEnvelope, 160, "Priority Mail", PostageAccount.MeterType, PostageRateDateTime), false, false));
            RateCollection_FlatRateEnvelope.Add( new PostageValueIndentComboBoxItem(new PostageRate(MailService.PriorityFlatRateEnvelope, Shape.FlatRateEnvelope, 160, "Flat Rate Envelope ()", PostageAccount.MeterType, PostageRateDateTime), true, false));
            // The Priority legal row passes true as its second flag because the Express group
            // follows it directly. The Express legal row below instead depends on the account
            // test.
            RateCollection_FlatRateEnvelope.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.PriorityLegalFlatRateEnvelope, Shape.LegalFlatRateEnvelope, 160, "Legal Flat Rate Envelope ()", PostageAccount.MeterType, PostageRateDateTime), true, true));
            RateCollection_FlatRateEnvelope.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.ExpressFlatRateEnvelope, Shape.FlatRateEnvelope, 160, "Priority Mail Express", PostageAccount.MeterType, PostageRateDateTime), false, false));
            RateCollection_FlatRateEnvelope.Add(new PostageValueIndentComboBoxItem(new PostageRate( MailService.ExpressFlatRateEnvelope, Shape.FlatRateEnvelope, 160, "Flat Rate Envelope ()", PostageAccount.MeterType, PostageRateDateTime), true, false));
            RateCollection_FlatRateEnvelope.Add(new PostageValueIndentComboBoxItem( new PostageRate( MailService.ExpressLegalFlatRateEnvelope, Shape.LegalFlatRateEnvelope, 160, "Legal Flat Rate Envelope ()", PostageAccount.MeterType, PostageRateDateTime), true, CurrentAccountType == ACCOUNT_TYPE_NOT_DYMO));

            // add "Make Your Own" if the user is able to make custom stamp images
            if (CurrentAccountType == ACCOUNT_TYPE_NOT_DYMO)
            {
                RateCollection_FlatRateEnvelope.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.Postcard, Shape.Card, 0, "Make Your Own...", 0.00m, true), false, false, false, true));
            }


            // MEDIUM FLAT RATE BOXES (PRIORITY ONLY)

            string description;
            // The medium box description drops the Express wording from Jan2016. This matches the
            // removal of the Express rows below and the switch to the Priority-only icon in slot
            // 5. The text is passed with image index 5 to the collection created next.
            if (PostageRateDateTime < RateDll.PostageRateJan2016)
            {
                description = "For Priority Mail or Priority Mail Express Flat Rate packaging";
            }
            else
            {
                description = "For Priority Mail Flat Rate packaging";
            }
            RateCollection_FlatRateBox = new ImageComboBoxItem(5, "Medium Flat Rate Box", description, new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular), new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular), 0);

            // if the user is coming from a sheetstamp with a blank rate, add that as the first menu item.
            if (CurrentMode == SHEETSTAMPS_356_2)
            {
                RateCollection_FlatRateBox.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.None, Shape.Card, 0, "Blank", 0.00m), false, true));
            }

            RateCollection_FlatRateBox.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.PriorityFlatRateBox, Shape.FlatRateBox, 160, "Priority Mail", PostageAccount.MeterType, PostageRateDateTime), false, false));
            // The second flag here is true when the account is ACCOUNT_TYPE_NOT_DYMO or the rate
            // date is on or after Jan2012. For example, another account type with a date before
            // Jan2012 gets false, and any account with a date from Jan2012 gets true.
            RateCollection_FlatRateBox.Add( new PostageValueIndentComboBoxItem(new PostageRate(MailService.PriorityFlatRateBox, Shape.FlatRateBox, 160, "Medium Flat Rate Box ()", PostageAccount.MeterType, PostageRateDateTime), true, (((CurrentAccountType == ACCOUNT_TYPE_NOT_DYMO) || (PostageRateDateTime >= RateDll.PostageRateJan2012)) ? true : false)));

            // Before Jan2016 the Express heading and its Flat Rate Box row are added, and that
            // row's second flag depends on the account test. From Jan2016 no Express rows exist
            // and the matching context submenu item is hidden instead.
            if ((PostageRateDateTime < RateDll.PostageRateJan2016))
            {
                RateCollection_FlatRateBox.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.ExpressFlatRateBox, Shape.FlatRateBox, 160, "Priority Mail Express", PostageAccount.MeterType, PostageRateDateTime), false, false));
                RateCollection_FlatRateBox.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.ExpressFlatRateBox, Shape.FlatRateBox, 160, "Flat Rate Box ()", PostageAccount.MeterType, PostageRateDateTime), true, (CurrentAccountType == ACCOUNT_TYPE_NOT_DYMO)));
            }
            else
            {
                // Hiding the Express box entry here keeps the context menu from offering a rate
                // that this collection no longer holds. The submenu section below repeats the same
                // date test when it rebuilds that entry.
                itemFlatRateBoxExpressMail.Visible = false;
            }

            // add "Make Your Own" if the user is able to make custom stamp images
            if (CurrentAccountType == ACCOUNT_TYPE_NOT_DYMO)
            {
                RateCollection_FlatRateBox.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.Postcard, Shape.Card, 0, "Make Your Own...", 0.00m, true), false, false, false, true));
            }


            // SMALL FLAT RATE BOX
            RateCollection_FlatRateSmallBox = new ImageComboBoxItem(7, "Small Flat Rate Box", "For Priority Mail Flat Rate packaging", new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular), new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular), 0);

            // if the user is coming from a sheetstamp with a blank rate, add that as the first menu item.
            if (CurrentMode == SHEETSTAMPS_356_2)
            {
                RateCollection_FlatRateSmallBox.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.None, Shape.Card, 0, "Blank", 0.00m), false, true));
            }

            // The small box collection is a Priority Mail heading and one priced row at weight
            // 160, with no date-dependent rows. Its priced row closes with the account test, as
            // Make Your Own may follow.
            RateCollection_FlatRateSmallBox.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.PrioritySmallFlatRateBox, Shape.SmallFlatRateBox, 160, "Priority Mail", PostageAccount.MeterType, PostageRateDateTime), false, false));
            RateCollection_FlatRateSmallBox.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.PrioritySmallFlatRateBox, Shape.SmallFlatRateBox, 160, "Small Flat Rate Box ()", PostageAccount.MeterType, PostageRateDateTime), true, (CurrentAccountType == ACCOUNT_TYPE_NOT_DYMO)));
            
            // add "Make Your Own" if the user is able to make custom stamp images
            #region DYMO Account
            if (CurrentAccountType == ACCOUNT_TYPE_NOT_DYMO)
            {
                RateCollection_FlatRateSmallBox.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.Postcard, Shape.Card, 0, "Make Your Own...", 0.00m, true), false, false, false, true));
            }
            #endregion

            // LARGE FLAT RATE BOX
            RateCollection_FlatRateLargeBox = new ImageComboBoxItem(6, "Large Flat Rate Box", "For Priority Mail Flat Rate packaging", new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular), new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular), 0);

            // if the user is coming from a sheetstamp with a blank rate, add that as the first menu item.
            if (CurrentMode == SHEETSTAMPS_356_2)
            {
                RateCollection_FlatRateLargeBox.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.None, Shape.Card, 0, "Blank", 0.00m), false, true));
            }

            // The large box collection has the same shape as the small box one: a heading, one
            // priced row at weight 160, and Make Your Own only for ACCOUNT_TYPE_NOT_DYMO accounts.
            // It is created with image index 6.
            RateCollection_FlatRateLargeBox.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.PriorityLargeFlatRateBox, Shape.LargeFlatRateBox, 160, "Priority Mail", PostageAccount.MeterType, PostageRateDateTime), false, false));
            RateCollection_FlatRateLargeBox.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.PriorityLargeFlatRateBox, Shape.LargeFlatRateBox, 160, "Large Flat Rate Box ()", PostageAccount.MeterType, PostageRateDateTime), true, (CurrentAccountType == ACCOUNT_TYPE_NOT_DYMO)));

            // add "Make Your Own" if the user is able to make custom stamp images
            if (CurrentAccountType == ACCOUNT_TYPE_NOT_DYMO)
            {
                RateCollection_FlatRateLargeBox.Add(new PostageValueIndentComboBoxItem(new PostageRate(MailService.Postcard, Shape.Card, 0, "Make Your Own...", 0.00m, true), false, false, false, true));
            }
            #endregion


            #region Update the Rate Menus

            // POSTCARD
            //

            itemPostcard.DropDownItems.Clear();

            // The context submenus are rebuilt from scratch. Each parent's DropDownItems is
            // cleared, then one PostageValueToolStripMenuItem is made per rate, with the same text
            // and rate arguments as the matching combo row. Clearing first keeps repeated calls
            // from doubling entries.
            MenuItem = new PostageValueToolStripMenuItem("Postcard ()", new PostageRate(MailService.Postcard, Shape.Card, 10, "Postcard ()", PostageAccount.MeterType, PostageRateDateTime));
            // Every submenu item is wired to the same SheetStampContextItem_Click handler. That
            // handler gets the clicked item as its sender, so it can tell the items apart only
            // through the item itself.
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemPostcard.DropDownItems.Add(MenuItem);

            if (PostageRateDateTime < RateDll.PostageRateJan2013)
            {
                // Before Jan2013 a nested International Postcard submenu is created and stored in
                // the itemPostcardIntl field. It carries a 0.00m rate with code "CA", built
                // without meter type or date. Its two rate items are added to its own
                // DropDownItems, not to itemPostcard.
                itemPostcardIntl = new PostageValueToolStripMenuItem("International Postcard", new PostageRate(MailService.Postcard, Shape.Card, 0, "International Postcard", 0.00m, "CA"));
                itemPostcardIntl.Click += new EventHandler(SheetStampContextItem_Click);
                itemPostcard.DropDownItems.Add(itemPostcardIntl);

                MenuItem = new PostageValueToolStripMenuItem("Canada/Mexico ()", new PostageRate(MailService.FirstClassMailInternational, Shape.Card, 10, "Canada/Mexico ()", "CA", PostageAccount.MeterType, PostageRateDateTime));
                MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
                // The Canada/Mexico and All Others items go under itemPostcardIntl. They use
                // destination codes "CA" and "FR", the same as the combo rows for the same
                // cut-off.
                itemPostcardIntl.DropDownItems.Add(MenuItem);

                MenuItem = new PostageValueToolStripMenuItem("All Others ()", new PostageRate(MailService.FirstClassMailInternational, Shape.Card, 10, "All Others ()", "FR", PostageAccount.MeterType, PostageRateDateTime));
                MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
                itemPostcardIntl.DropDownItems.Add(MenuItem);
            }
            else
            {
                // From Jan2013 one International Postcard item sits directly under itemPostcard
                // with code "CA", and no nested submenu is created.
                MenuItem = new PostageValueToolStripMenuItem("International Postcard ()", new PostageRate(MailService.FirstClassMailInternational, Shape.Card, 10, "International Postcard ()", "CA", PostageAccount.MeterType, PostageRateDateTime));
                MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
                itemPostcard.DropDownItems.Add(MenuItem);
            }


            // FIRST-CLASS LETTER
            //

            itemLetterFirstClass.DropDownItems.Clear();

            MenuItem = new PostageValueToolStripMenuItem("1 oz. ()", new PostageRate(MailService.First, Shape.Letter, 10, "1 oz. ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemLetterFirstClass.DropDownItems.Add(MenuItem);

            // The oversized item passes the same extra false as the oversized combo row, so both
            // go through the same PostageRate overload with matching arguments.
            MenuItem = new PostageValueToolStripMenuItem("1 oz. oversized ()", new PostageRate(MailService.First, Shape.Letter, 10, "1 oz. oversized ()", false, PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemLetterFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("2 oz. ()", new PostageRate(MailService.First, Shape.Letter, 20, "2 oz. ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemLetterFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("3 oz. ()", new PostageRate(MailService.First, Shape.Letter, 30, "3 oz. ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemLetterFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("3.5 oz. ()", new PostageRate(MailService.First, Shape.Letter, 35, "3.5 oz. ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemLetterFirstClass.DropDownItems.Add(MenuItem);

            // The submenu Additional Postage item uses the same Jan2017 cut-off and amounts as the
            // combo row. Its rate is built with the four-value amount constructor, without the
            // trailing true the combo row passes.
            if (PostageRateDateTime < RateDll.PostageRateJan2017)
            {
                MenuItem = new PostageValueToolStripMenuItem("Additional Postage ($0.005)", new PostageRate(MailService.First, Shape.Letter, 10, "Additional Postage ($0.005)", 0.005m));
            }
            else
            {
                MenuItem = new PostageValueToolStripMenuItem("Additional Postage ($0.01)", new PostageRate(MailService.First, Shape.Letter, 10, "Additional Postage ($0.01)", 0.01m));
            }
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemLetterFirstClass.DropDownItems.Add(MenuItem);


            // FIRST CLASS LETTERS - INTERNATIONAL
            //

            itemLetterIntl.DropDownItems.Clear();
            // Before Jan2013 international letters are split into a "CA" item and an "FR" item,
            // like the postcard split above. From that date a single 1 oz. item with "CA" matches
            // the combo collection.
            if (PostageRateDateTime < RateDll.PostageRateJan2013)
            {
                MenuItem = new PostageValueToolStripMenuItem("1 oz. Canada ()", new PostageRate(MailService.FirstClassMailInternational, Shape.Letter, 10, "1 oz. Canada/Mexico ()", "CA", PostageAccount.MeterType, PostageRateDateTime));
                MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
                itemLetterIntl.DropDownItems.Add(MenuItem);

                MenuItem = new PostageValueToolStripMenuItem("1 oz. All Others ()", new PostageRate(MailService.FirstClassMailInternational, Shape.Letter, 10, "1 oz. All Others ()", "FR", PostageAccount.MeterType, PostageRateDateTime));
                MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
                itemLetterIntl.DropDownItems.Add(MenuItem);
            }
            else
            {
                MenuItem = new PostageValueToolStripMenuItem("1 oz. ()", new PostageRate(MailService.FirstClassMailInternational, Shape.Letter, 10, "1 oz. ()", "CA", PostageAccount.MeterType, PostageRateDateTime));
                MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
                itemLetterIntl.DropDownItems.Add(MenuItem);
            }


            // LARGE ENVELOPE FIRST-CLASS
            //

            itemLargeEnvelopeFirstClass.DropDownItems.Clear();

            // The large envelope submenu repeats the thirteen whole-ounce weights, 10 to 130, of
            // the combo rows, one item per step, all under itemLargeEnvelopeFirstClass.
            MenuItem = new PostageValueToolStripMenuItem("1 oz. ()", new PostageRate(MailService.First, Shape.Flat, 10, "1 oz. ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemLargeEnvelopeFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("2 oz. ()", new PostageRate(MailService.First, Shape.Flat, 20, "2 oz. ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemLargeEnvelopeFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("3 oz. ()", new PostageRate(MailService.First, Shape.Flat, 30, "3 oz. ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemLargeEnvelopeFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("4 oz. ()", new PostageRate(MailService.First, Shape.Flat, 40, "4 oz. ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemLargeEnvelopeFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("5 oz. ()", new PostageRate(MailService.First, Shape.Flat, 50, "5 oz. ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemLargeEnvelopeFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("6 oz. ()", new PostageRate(MailService.First, Shape.Flat, 60, "6 oz. ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemLargeEnvelopeFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("7 oz. ()", new PostageRate(MailService.First, Shape.Flat, 70, "7 oz. ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemLargeEnvelopeFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("8 oz. ()", new PostageRate(MailService.First, Shape.Flat, 80, "8 oz. ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemLargeEnvelopeFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("9 oz. ()", new PostageRate(MailService.First, Shape.Flat, 90, "9 oz. ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemLargeEnvelopeFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("10 oz. ()", new PostageRate(MailService.First, Shape.Flat, 100, "10 oz. ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemLargeEnvelopeFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("11 oz. ()", new PostageRate(MailService.First, Shape.Flat, 110, "11 oz. ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemLargeEnvelopeFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("12 oz. ()", new PostageRate(MailService.First, Shape.Flat, 120, "12 oz. ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemLargeEnvelopeFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("13 oz. ()", new PostageRate(MailService.First, Shape.Flat, 130, "13 oz. ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemLargeEnvelopeFirstClass.DropDownItems.Add(MenuItem);


            // LARGE ENVELOPE PRIORITY
            //

            itemLargeEnvelopePriorityMail.Visible = false;


            // LARGE ENVELOPE INTL-CLASS
            //

            itemLargeEnvelopeIntl.DropDownItems.Clear();

            // The international large envelope submenu has one 1 oz. item with "CA", mirroring the
            // single priced row of the combo group.
            MenuItem = new PostageValueToolStripMenuItem("1 oz. ()", new PostageRate(MailService.FirstClassMailInternational, Shape.Flat, 10, "1 oz. ()", "CA", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemLargeEnvelopeIntl.DropDownItems.Add(MenuItem);


            // PACKAGES FIRST-CLASS
            //

            itemPackageFirstClass.DropDownItems.Clear();

            // Package submenu items pass DiscountLevel.Retail like the package combo rows. Weights
            // again run 10 to 130.
            MenuItem = new PostageValueToolStripMenuItem("1 oz. ()", new PostageRate(MailService.First, Shape.Parcel, 10, "1 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemPackageFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("2 oz. ()", new PostageRate(MailService.First, Shape.Parcel, 20, "2 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemPackageFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("3 oz. ()", new PostageRate(MailService.First, Shape.Parcel, 30, "3 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemPackageFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("4 oz. ()", new PostageRate(MailService.First, Shape.Parcel, 40, "4 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemPackageFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("5 oz. ()", new PostageRate(MailService.First, Shape.Parcel, 50, "5 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemPackageFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("6 oz. ()", new PostageRate(MailService.First, Shape.Parcel, 60, "6 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemPackageFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("7 oz. ()", new PostageRate(MailService.First, Shape.Parcel, 70, "7 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemPackageFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("8 oz. ()", new PostageRate(MailService.First, Shape.Parcel, 80, "8 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemPackageFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("9 oz. ()", new PostageRate(MailService.First, Shape.Parcel, 90, "9 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemPackageFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("10 oz. ()", new PostageRate(MailService.First, Shape.Parcel, 100, "10 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemPackageFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("11 oz. ()", new PostageRate(MailService.First, Shape.Parcel, 110, "11 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemPackageFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("12 oz. ()", new PostageRate(MailService.First, Shape.Parcel, 120, "12 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemPackageFirstClass.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("13 oz. ()", new PostageRate(MailService.First, Shape.Parcel, 130, "13 oz. ()", DiscountLevel.Retail, PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemPackageFirstClass.DropDownItems.Add(MenuItem);


            // PACKAGES PRIORITY
            //

            itemPackagePriorityMail.Visible = false;


            // PACKAGES INTL-CLASS
            //

            itemPackageIntl.DropDownItems.Clear();
            // The same Jan2016 test as the package combo decides the international package
            // submenu. Its items were cleared above either way. From that date itemPackageIntl is
            // removed from the Package menu, and the Contains check limits removal to while it is
            // still present, so later calls skip it.
            if (PostageRateDateTime < RateDll.PostageRateJan2016)
            {
                MenuItem = new PostageValueToolStripMenuItem("1 oz. ()", new PostageRate(MailService.FirstClassMailInternational, Shape.Parcel, 10, "1 oz. ()", "CA", PostageAccount.MeterType, PostageRateDateTime));
                MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
                itemPackageIntl.DropDownItems.Add(MenuItem);

                MenuItem = new PostageValueToolStripMenuItem("2 oz. ()", new PostageRate(MailService.FirstClassMailInternational, Shape.Parcel, 20, "2 oz. ()", "CA", PostageAccount.MeterType, PostageRateDateTime));
                MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
                itemPackageIntl.DropDownItems.Add(MenuItem);
            }
            else
            {
                if (itemPackage.DropDownItems.Contains(itemPackageIntl))
                {
                    itemPackage.DropDownItems.Remove(itemPackageIntl);
                }
            }


            // FLAT-RATE ENVELOPES - PRIORITY MAIL
            //

            itemFlatRateEnvelopePriorityMail.DropDownItems.Clear();

            // The Priority and Express envelope submenus each get a regular and a legal item.
            // Unlike the medium box, the Express envelope items carry no date cut-off here or in
            // the combo collection.
            MenuItem = new PostageValueToolStripMenuItem("Flat Rate Envelope ()", new PostageRate(MailService.PriorityFlatRateEnvelope, Shape.FlatRateEnvelope, 160, "Flat Rate Envelope ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemFlatRateEnvelopePriorityMail.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("Legal Flat Rate Envelope ()", new PostageRate(MailService.PriorityLegalFlatRateEnvelope, Shape.LegalFlatRateEnvelope, 160, "Legal Flat Rate Envelope ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemFlatRateEnvelopePriorityMail.DropDownItems.Add(MenuItem);

            itemFlatRateEnvelopeExpressMail.DropDownItems.Clear();

            MenuItem = new PostageValueToolStripMenuItem("Flat Rate Envelope ()", new PostageRate(MailService.ExpressFlatRateEnvelope, Shape.FlatRateEnvelope, 160, "Flat Rate Envelope ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemFlatRateEnvelopeExpressMail.DropDownItems.Add(MenuItem);

            MenuItem = new PostageValueToolStripMenuItem("Legal Flat Rate Envelope ()", new PostageRate(MailService.ExpressLegalFlatRateEnvelope, Shape.LegalFlatRateEnvelope, 160, "Legal Flat Rate Envelope ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemFlatRateEnvelopeExpressMail.DropDownItems.Add(MenuItem);


            // FLAT-RATE BOXES - PRIORITY MAIL
            //

            itemFlatRateBoxPriorityMail.DropDownItems.Clear();

            // The Priority medium box item is added at every rate date. Only the Express entry
            // below depends on Jan2016.
            MenuItem = new PostageValueToolStripMenuItem("Medium Flat Rate Box ()", new PostageRate(MailService.PriorityFlatRateBox, Shape.FlatRateBox, 160, "Medium Flat Rate Box ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemFlatRateBoxPriorityMail.DropDownItems.Add(MenuItem);

            // Before Jan2016 the Express medium box submenu is cleared and given one item. From
            // that date it is hidden, matching the omitted Express rows in the medium box
            // collection.
            if (PostageRateDateTime < RateDll.PostageRateJan2016)
            {
                itemFlatRateBoxExpressMail.DropDownItems.Clear();

                MenuItem = new PostageValueToolStripMenuItem("Medium Flat Rate Box ()", new PostageRate(MailService.ExpressFlatRateBox, Shape.FlatRateBox, 160, "Flat Rate Box ()", PostageAccount.MeterType, PostageRateDateTime));
                MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
                itemFlatRateBoxExpressMail.DropDownItems.Add(MenuItem);
            }
            else
            {
                itemFlatRateBoxExpressMail.Visible = false;
            }


            // SMALL FLAT-RATE BOX - PRIORITY MAIL
            //

            itemSmallFlatRateBoxPriorityMail.DropDownItems.Clear();

            // The small box submenu gets its single Priority item, and its parent entry is then
            // made visible on every call.
            MenuItem = new PostageValueToolStripMenuItem("Small Flat Rate Box ()", new PostageRate(MailService.PrioritySmallFlatRateBox, Shape.SmallFlatRateBox, 160, "Small Flat Rate Box ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemSmallFlatRateBoxPriorityMail.DropDownItems.Add(MenuItem);

            itemSmallFlatRateBox.Visible = true;

            
            // LARGE FLAT-RATE BOX - PRIORITY MAIL
            //

            itemLargeFlatRateBoxPriorityMail.DropDownItems.Clear();

            // The large box submenu gets its single Priority item at weight 160, matching the
            // large box collection.
            MenuItem = new PostageValueToolStripMenuItem("Large Flat Rate Box ()", new PostageRate(MailService.PriorityLargeFlatRateBox, Shape.LargeFlatRateBox, 160, "Large Flat Rate Box ()", PostageAccount.MeterType, PostageRateDateTime));
            MenuItem.Click += new EventHandler(SheetStampContextItem_Click);
            itemLargeFlatRateBoxPriorityMail.DropDownItems.Add(MenuItem);


            // QUICK STAMP BUTTONS

            RateCollection_QuickStamps = new PostageRates_ObjectCollection("QuickStamps Rates");

            // A new quick-stamp collection is built on each call. Its three rates are read back by
            // index 0, 1 and 2 at the end of this method to caption the three buttons, so the
            // order of these Add calls decides which button shows which rate.
            RateCollection_QuickStamps.Add(new PostageRate(MailService.First, Shape.Letter, 10, "First-Class, 1 oz", PostageAccount.MeterType, PostageRateDateTime));
            RateCollection_QuickStamps.Add(new PostageRate(MailService.First, Shape.Letter, 20, "First-Class, 2 oz", PostageAccount.MeterType, PostageRateDateTime));
            RateCollection_QuickStamps.Add(new PostageRate(MailService.PriorityFlatRateEnvelope, Shape.FlatRateEnvelope, 160, "Priority Mail Flat Rate Envelope", PostageAccount.MeterType, PostageRateDateTime));

            // Both branches load the same first two button images, and only the third image
            // differs by rate date. GetManifestResourceStream resolves names of the form
            // "TorsaVel.<name>.png". A missing resource gives a null stream, which the Bitmap
            // constructor rejects.
            if (PostageRateDateTime >= RateDll.PostageRateJan2016)
            {
                _imageStream = _assembly.GetManifestResourceStream("TorsaVel" + ".QuickStamp485" + ".png");
                // Bitmap(Stream) needs its stream to stay open for the bitmap's lifetime, so the
                // streams are not closed here. The _imageStream field only keeps a reference to
                // the most recent one.
                quickStampButton1.Image = new Bitmap(_imageStream);

                _imageStream = _assembly.GetManifestResourceStream("TorsaVel" + ".QuickStamp705" + ".png");
                quickStampButton2.Image = new Bitmap(_imageStream);

                _imageStream = _assembly.GetManifestResourceStream("TorsaVel" + ".QuickStamp645" + ".png");
                quickStampButton3.Image = new Bitmap(_imageStream);
            }
            else
            {
                _imageStream = _assembly.GetManifestResourceStream("TorsaVel" + ".QuickStamp485" + ".png");
                quickStampButton1.Image = new Bitmap(_imageStream);

                _imageStream = _assembly.GetManifestResourceStream("TorsaVel" + ".QuickStamp705" + ".png");
                quickStampButton2.Image = new Bitmap(_imageStream);

                _imageStream = _assembly.GetManifestResourceStream("TorsaVel" + ".QuickStamp575" + ".png");
                quickStampButton3.Image = new Bitmap(_imageStream);
            }

            // The Make Your Own menu item follows the same account test as the Make Your Own combo
            // rows. It is set on every call, so it can be hidden again as well as shown.
            itemMakeYourOwn.Visible = (CurrentAccountType == ACCOUNT_TYPE_NOT_DYMO);
            #endregion

            // activate the First-Class Envelope as the current selection
            bOkayToUpdateStamps = false;
            // bOkayToUpdateStamps is set false just before this, so it is already false while both
            // combo boxes are refilled and their SelectedIndex is set, which raises
            // SelectedIndexChanged. This method does not set it back to true. The eight
            // collections are added in a fixed order, so index 1 is the letter collection.
            MailPieceImageCB.Items.Clear();
            MailPieceImageCB.Items.Add(RateCollection_Postcard);
            MailPieceImageCB.Items.Add(RateCollection_Letter);
            MailPieceImageCB.Items.Add(RateCollection_LargeEnvelope);
            MailPieceImageCB.Items.Add(RateCollection_Package);
            MailPieceImageCB.Items.Add(RateCollection_FlatRateEnvelope);
            MailPieceImageCB.Items.Add(RateCollection_FlatRateSmallBox);
            MailPieceImageCB.Items.Add(RateCollection_FlatRateBox);
            MailPieceImageCB.Items.Add(RateCollection_FlatRateLargeBox);
            // Index 1 selects RateCollection_Letter, the second collection added, which matches
            // the comment above this block.
            MailPieceImageCB.SelectedIndex = 1;

            // The sheet-stamp combo box receives the same collection objects in the same order, so
            // both combo boxes hold references to the same rows, and index 1 again selects the
            // letter collection.
            SheetStampsMailPieceImageCB.Items.Clear();
            SheetStampsMailPieceImageCB.Items.Add(RateCollection_Postcard);
            SheetStampsMailPieceImageCB.Items.Add(RateCollection_Letter);
            SheetStampsMailPieceImageCB.Items.Add(RateCollection_LargeEnvelope);
            SheetStampsMailPieceImageCB.Items.Add(RateCollection_Package);
            SheetStampsMailPieceImageCB.Items.Add(RateCollection_FlatRateEnvelope);
            SheetStampsMailPieceImageCB.Items.Add(RateCollection_FlatRateSmallBox);
            SheetStampsMailPieceImageCB.Items.Add(RateCollection_FlatRateBox);
            SheetStampsMailPieceImageCB.Items.Add(RateCollection_FlatRateLargeBox);
            SheetStampsMailPieceImageCB.SelectedIndex = 1;

            #region Update the Quick Stamp Buttons
            // Each button caption is the MenuText of the quick-stamp rate at the same index. The
            // collection built above has exactly three entries, which covers indices 0, 1 and 2.
            quickStampButton1.Text = RateCollection_QuickStamps.Item(0).MenuText;
            // The tooltip shows the rate as currency, with three decimals when a fraction of a
            // cent remains. For example, 1.235 % 0.01 leaves 0.005, which is greater than zero, so
            // "c3" is used; 1.23 % 0.01 leaves 0 and "c2" is used. Symbol and separators follow
            // the current culture.
            quickStampButton1.ToolTipText = RateCollection_QuickStamps.Item(0).Rate.ToString((RateCollection_QuickStamps.Item(0).Rate % 0.01m) > 0 ? "c3" : "c2");

            quickStampButton2.Text = RateCollection_QuickStamps.Item(1).MenuText;
            // The second button uses the same caption and format rule as the first, read from
            // index 1 of the quick-stamp collection.
            quickStampButton2.ToolTipText = RateCollection_QuickStamps.Item(1).Rate.ToString((RateCollection_QuickStamps.Item(1).Rate % 0.01m) > 0 ? "c3" : "c2");

            quickStampButton3.Text = RateCollection_QuickStamps.Item(2).MenuText;
            // The third button uses the same rule with index 2, the Priority Mail Flat Rate
            // Envelope rate added third above.
            quickStampButton3.ToolTipText = RateCollection_QuickStamps.Item(2).Rate.ToString((RateCollection_QuickStamps.Item(2).Rate % 0.01m) > 0 ? "c3" : "c2");
            #endregion
        }

        #endregion
    }
}
