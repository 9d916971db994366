// Loads a partial into a target, then its script partial after it.
function load(target, url, js) {
    $(target).load(url, function () {
        if (js) $.get(js, function (script) { $(target).append(script); });
    });
}

$(document).on('click', '[data-load]', function (e) {
    e.preventDefault();
    load($(this).data('target'), $(this).data('load'), $(this).data('js'));
});

// The text of an answer: { success, message }, a QueryResult, or a list of them.
function answerText(answer) {
    return (Array.isArray(answer) ? answer : [answer]).map(function (a) { return a.message; }).join(' ');
}

// The fields of a form as the actions bind them: the dates of a multi-date picker become one
// field each, and amounts lose the thousands separators the scripts add.
function formData(form) {
    let data = $(form).serializeArray().map(function (field) {
        if ($(form).find('[name="' + field.name + '"]').hasClass('input-data')) field.value = field.value.replace(/,/g, '');
        return field;
    });
    $(form).find('[data-dates]').each(function () {
        let name = $(this).data('dates');
        $.each($(this).datepicker('getDates'), function (i, date) {
            data.push({ name: name, value: date.getFullYear() + '-' + (date.getMonth() + 1) + '-' + date.getDate() });
        });
    });
    return $.param(data);
}

// Posts a form with jQuery and shows the answer's message in the form.
function postForm(selector) {
    $(document).off('submit', selector).on('submit', selector, function (e) {
        e.preventDefault();
        let form = this;
        $.post($(form).attr('action'), formData(form), function (answer) {
            $(form).find('.message').text(answerText(answer));
        });
    });
}

// Deletes one row of a computations list.
function deleteRow(button, id, table) {
    $.ajax({ url: '/Edit/DeleteRow?id=' + id + '&table=' + table, method: 'DELETE' }).done(function (answer) {
        if (answer.success) $(button).closest('tr').remove();
    });
}

function deleteRemittance(button, id, jobStatus) {
    $.post('/Edit/DeleteRemittance', { id: id, jobStatus: jobStatus }, function (answer) {
        $(button).closest('form').find('.message').text(answer.message);
    });
}

function roundOff(value) {
    return Math.round((parseFloat(String(value).replace(/,/g, '')) || 0) * 100) / 100;
}

// The deduction of a job-order period, as JobOrderPayrollModel.Deduction computes it, and the
// dates of the period the month, year and half give.
function ComputeJoDeductions() {
    let salary = roundOff($('#jo_salary').val());
    let workingDays = +$('#jo_working_days').val();
    let absent = ($('#jo_absent_date').datepicker('getDates') || []).length;
    let minutes = +String($('#jo_minutes_late').val()).replace(/,/g, '') || 0;
    let deduction = salary && workingDays ? (minutes + 8 * 60 * absent) * (salary / workingDays / 8 / 60) + roundOff($('#jo_manual_deduction').val()) : 0;
    $('#jo_deduction').text(roundOff(deduction.toFixed(5)).toLocaleString('en', { useGrouping: true }));

    let month = +$('#jo_month').val(), year = +$('#jo_year').val(), second = $('#jo_range').is(':checked');
    let pad = function (n) { return (n < 10 ? '0' : '') + n; };
    let last = new Date(year, month, 0).getDate();
    $('#jo_start_date').val(year + '-' + pad(month) + '-' + (second ? '16' : '01'));
    $('#jo_end_date').val(year + '-' + pad(month) + '-' + (second ? last : '15'));
}
